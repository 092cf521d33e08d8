using UnityEngine;

/// <summary>
/// Aims a two-axis laser mount at a tracking point that goes once around a circle of cutRadius in
/// cutTime seconds while drawing the cut line.
/// </summary>
public class LaserCut : MonoBehaviour {

public Transform	parentLaserDeviceModelRot;
public Laser		laser;
public Transform	startPointLaser;
public Transform	rootX;
public Transform 	rootY;
public Transform 	middle;
public Transform 	trackingPoint;
public Transform[]	OnLaserDone = new Transform[0];

public float		cutRadius = 1;
public float		cutTime = 5;
public int			pointCount = 50;
public AnimationCurve positionByTimeCurve;

public LineRenderer2D line2D;

private Vector3 laserRotationX = Vector3.zero;
private Vector3 laserRotationY = Vector3.zero;

bool isCutting;     //turn on off when lasering
bool canCutting;    //if hit weldable object start cutting timer

float startTime;

float angle;

float pos01;
Renderer laserCutRenderer;

Color matOriColor;

public MeshCollider raycastNeedCollider;

bool prepareRotation;

bool isPaused;
float pausedTime;

public PlayAudio laserCutSound;

void Start(){
	laserCutRenderer = line2D.GetComponent<Renderer>();
	matOriColor = laserCutRenderer.material.GetColor("_TintColor");
}

public void prepareLaser(){

	if(isPaused == true){
		return;
	}

	setTrackingPointByTime(0);
	calculateLaserDeviceTargetRotation();	
	prepareRotation = true;	
	isCutting = false;

}

public void startLaserCut(){

	if(isPaused == true){
		return;
	}
	
	prepareRotation = false;

	if(isCutting == true){
		return;
	}

	raycastNeedCollider.enabled = true; 
	
	laserCutRenderer.enabled = true;
	laserCutRenderer.material.SetColor("_TintColor", matOriColor);
	isCutting = true;
	startTime = Time.time;
	laser.setLaserOn(); //laser start	

	line2D.isCircle = false;
	pos01 = 0;

	if(laserCutSound){
		laserCutSound.enableAudio();
	}
}

public void pauseLaserCut(){

	if(isPaused == true){
		return;
	}

	isPaused = true;
	// Stored as a negative elapsed time so resume can rebuild startTime as now minus the time
	// already spent.
	pausedTime = startTime - Time.time;
	laser.setLaserOff();

	if(laserCutSound){
		laserCutSound.disableAudio();
	}
	
}

public void resumeLaserCut(){

	if(isPaused == false){
		return;
	}

	isPaused = false;

	// A pause during aiming leaves the laser off; FixedUpdate will start the cut once aiming ends.
	if(prepareRotation == true){
	}else{
		startTime = Time.time + pausedTime;
		laser.setLaserOn();
		if(laserCutSound){
			laserCutSound.enableAudio();
		}
	}
}

public void stopLaserCut(){
	
	isCutting = false;
	
	// The target collider is only active during a cut, so the laser can hit it only then.
	raycastNeedCollider.enabled = false; //DEACTIVE RAYCAST COLLIDER FOR WITH RECALCULATE
	
	laser.setLaserOff();

	if(laserCutSound){
		laserCutSound.disableAudio();
	}

}

public void damageOn(){ //raycast
	canCutting = true;
}

public void damageOff(){ //raycast
	canCutting = false;
}


void calculateTrackingPoint(){ //trackling point translater
	 
	float currTime = Time.time - startTime; 

	setTrackingPointByTime(currTime);

	calculateLaserDeviceTargetRotation();
	rotateWithLaserDevice();	

}

void setTrackingPointByTime(float currentTime){ //Calculating From Time

	// Progress 0 to 1 across cutTime; Lerp clamps it, so 2.5 s out of 5 gives 0.5.
	pos01	= Mathf.Lerp(0, 1, currentTime / cutTime); 
	// The curve maps progress to a fraction of one turn; a curve value of 0.5 gives PI, the far
	// side of the circle.
	angle = Mathf.Clamp(positionByTimeCurve.Evaluate(pos01) * 2,0 ,2) * Mathf.PI; 

	float dx = Mathf.Cos(angle) * cutRadius;
	float dy = Mathf.Sin(angle) * cutRadius;
	
	trackingPoint.localPosition = new Vector3(dx, dy, 0);


}

void calculateLaserDeviceTargetRotation(){

	if(rootX == null || rootY == null){ //if Root Not Exist then not run
		return;
	}

	// Direction from the laser start point to the target, used so the beam itself, not the pivot,
	// points at the tracking point.
	var dirToRotateY = trackingPoint.position - rootY.position - (startPointLaser.position - rootY.position);  
	laserRotationY = new Vector3(0, Quaternion.LookRotation(dirToRotateY).eulerAngles.y, 0) - new Vector3(0, parentLaserDeviceModelRot.eulerAngles.y, 0); 

 
	var dirToRotateX = trackingPoint.position - rootX.position - (startPointLaser.position - rootX.position);	
	laserRotationX = new Vector3(Quaternion.LookRotation(dirToRotateX).eulerAngles.x, 0, 0) - new Vector3(parentLaserDeviceModelRot.eulerAngles.x, 0, 0);

}

void rotateWithLaserDevice(){ //setting root local rotation 

	rootX.localRotation = Quaternion.Euler(laserRotationX);  
	rootY.localRotation = Quaternion.Euler(laserRotationY);

}

void FixedUpdate(){
	
	if(isPaused == true){
		return;
	}
	
	if(rootX == null || rootY == null){ //if Root Not Exist then not run
		return;
		
	}
	
		if(prepareRotation == true){ //Preparing Rotation Process

			calculateLaserDeviceTargetRotation();
			
			rootX.localRotation = Quaternion.Lerp(rootX.localRotation, Quaternion.Euler(laserRotationX), Time.fixedDeltaTime); 
			rootY.localRotation = Quaternion.Lerp(rootY.localRotation, Quaternion.Euler(laserRotationY), Time.fixedDeltaTime);
		
			float limitIndicate = 0.99999f;
	
			// A dot product within 0.00001 of 1 means the rotations match, so cutting starts once
			// the Lerp has settled, even where rounding keeps it just short of 1.
			if(Mathf.Abs(Quaternion.Dot(rootX.localRotation, Quaternion.Euler(laserRotationX))) >= limitIndicate && 
			   Mathf.Abs(Quaternion.Dot(rootY.localRotation, Quaternion.Euler(laserRotationY))) >= limitIndicate){
		    startLaserCut();
			}
		} else if(isCutting == true){

				if(canCutting == false){ //if player moving or etc. attach ray is negative then cutting process pause
				   // Pushing startTime forward freezes cut progress while the beam is blocked.
				   startTime += Time.fixedDeltaTime;   
				}else{
					 calculateTrackingPoint();//Cutting Process
				
//Drawing Mesh  
				int vertexCount= (int)Mathf.Lerp(0, pointCount, positionByTimeCurve.Evaluate(pos01)); 
    			vertexCount++;
				// While unfinished, one extra vertex sits at the tracking point, and the first and
				// last vertices are made transparent so the ends fade out.
				if(pos01 < 1){				
				
				line2D.SetVertexCount(vertexCount + 1);
				
    			line2D.SetPosition(vertexCount, trackingPoint.localPosition);
				line2D.SetColor(0, new Color(1,1,1,0));
				line2D.SetColor(vertexCount, new Color(1,1,1,0));
				}else{
				line2D.SetVertexCount(vertexCount);	
				}

    			for(int i = 0; i < vertexCount; i++){ 
					//Calculating X and Y Point for Mesh Curve
					float pointAngle = ((float)i/pointCount) * Mathf.PI * 2;

					line2D.SetPosition(i, new Vector3(
										Mathf.Cos(pointAngle) * cutRadius, 
										Mathf.Sin(pointAngle) * cutRadius, 
										0)); 
    			}

				if(pos01 >= 1){  
					laserCutDone(); 
					line2D.isCircle = true;
				}				
									 
				// The extra tip vertex exists only while the cut is unfinished.
				int uvCount = pos01 < 1 ? vertexCount + 1 : vertexCount;
    			for(int i = 0; i < uvCount; i++){  

					float segmentCount = 0.25f; 
					
					// UVs repeat every quarter of the circle and rise then fall 0-1-0 within each
					// quarter.
					float u = (float)i/pointCount % segmentCount;
					if(vertexCount == i){  
						u = pos01 % segmentCount;
					}

					float uv = u/segmentCount;
					
					float uvSpeed = 1-Mathf.Abs(1-uv * 2);
					
					line2D.setUVs(i, new Vector2(uvSpeed, 0), new Vector2(uvSpeed, 1));	  

				}

				line2D.UpdateMesh(); 
				}
		}//cutting 
}
    

void laserCutDone(){

	stopLaserCut(); //When we cut our goal stop cutting
	

	for (int i = 0; i < OnLaserDone.Length; i++) { //execute functions when laser cut done

		if(OnLaserDone[i]){
			OnLaserDone[i].SendMessage("fcExucuteFunctions",SendMessageOptions.DontRequireReceiver);
		}
	}
 }


}
