using UnityEngine;

/// <summary>
/// Grows a beam from startPoint at speed units per second, reflecting off objects tagged in
/// bounceTags up to maxBounceCount times; the beam ends on a tag in energyTags or on any other hit.
/// </summary>
public class Laser : MonoBehaviour {

public Custom_LineRenderer c_line;
public Transform startPoint;
public int currBounceID;
bool directionChanged;
public bool isRaycasting;
public bool isEnergy = true;
public bool isDamage = true;
public MakeParticlesEmit laserStartEffect;
public MakeParticlesEmit laserEndEffectWeld;
public MakeParticlesEmit laserEndEffectEnergy;
public int canRayCount;
bool hardEnd;
Transform damageToDevice;
Transform energyForDevice;
public PlayAudio laserSound;

public int maxBounceCount = 3;
public float speed = 10;

/// <summary>
/// One entry per segment start: entry 0 is the emitter, each later entry is a hit point with its
/// reflected direction.
/// </summary>
public LaserPoint[] lPoint = new LaserPoint[1];

Vector3 lastPoint = Vector3.zero;
public bool isStartEffect = true;
public bool isEndEffect = true;

public string[] bounceTags = new string[0];
public string[] energyTags = new string[0];

[System.Serializable]
public class LaserPoint{
	public float currDist;
	public Vector3 bouncePos = Vector3.zero; 
	public Vector3 bounceDir = Vector3.zero;
	/// <summary>
	/// -1 marks a segment whose end has not been reached yet, so it keeps growing.
	/// </summary>
	public float totalDist = -1;
}

void Start(){
	lPoint = new LaserPoint[1];
}

public void setLaserOn(){
	isRaycasting = true; 
	if(isStartEffect == true){ //start effect on
		laserStartEffect.emitLoop(false);
	}
	if(laserSound){
		laserSound.enableAudio();
	}
}

public void setLaserOff(){
	isRaycasting = false;
	laserStartEffect.stopEmit();
	laserEndEffectWeld.stopEmit();
	laserEndEffectEnergy.stopEmit();
	c_line.SetVertexCount(0);
	lPoint = new LaserPoint[1];
	if(laserSound){
		laserSound.disableAudio();
	}
}

void Update () {
	
		if(!isRaycasting){ //laser turn off then return
			return;
		}
		
		// With zero delta time the probe length would not advance, so paused frames skip the
		// recalculation.
		if(Time.timeScale == 0 || Time.deltaTime == 0){
			return;
		}
		
recalculateLaser();
updateMesh();
	
}



public void recalculateLaser(){
	
		// One ray for the first segment plus one per allowed bounce; with maxBounceCount 3 that is
		// 4 rays.
		canRayCount = 1 + maxBounceCount; //setting up ray count
		hardEnd = false; 
	
	    bool energyStay = false; //is Energy detect false
		directionChanged = false;

		if(lPoint[0] == null){
			lPoint[0] = new LaserPoint();
			lPoint[0].bouncePos = startPoint.position;
			lPoint[0].bounceDir = startPoint.forward;
		}else{
			// The emitter is re-read every frame so a moving or rotating startPoint drags the
			// first segment with it.
			if(lPoint[0].bouncePos != startPoint.position || lPoint[0].bounceDir != startPoint.forward){
				lPoint[0].bouncePos = startPoint.position;
				lPoint[0].bounceDir = startPoint.forward;
			}
		}

		currBounceID = 0; 
		
	    while (directionChanged == false && canRayCount > 0) {
			RaycastHit hit;
			// The ray reaches only as far as the segment has grown plus one frame of travel, so
			// the beam visibly extends instead of appearing at full length.
			if(Physics.Raycast(lPoint[currBounceID].bouncePos, lPoint[currBounceID].bounceDir, out hit, lPoint[currBounceID].currDist + speed * Time.deltaTime)) {
				//if energy player die	
				if(hit.transform.CompareTag("Player")){
					hit.transform.SendMessage("fcStartPlayerDamageOnce",150f);
				 }
				
				//checking hitObject Tag
				if(isStringInArray(hit.transform.tag, energyTags) == true){ //if Hit object tag is Device
					energyStay = true;
					canRayCount = 0;
				}else if(isStringInArray(hit.transform.tag, bounceTags) == false){ //Hit Object Tag is Not 'Mirror'
					hardEnd = true;
					canRayCount = 0;	
				}else if(currBounceID == maxBounceCount){ //if tout of Raycast
					hardEnd = true; 
					canRayCount = 0;
				}
				//Reflect Vector
				var reflect = Vector3.Reflect(lPoint[currBounceID].bounceDir, hit.normal);

				// A hit on a segment that already has a successor is either the same bounce again
				// or a change in the path.
				if(lPoint.Length -1 > currBounceID){//this exludes first and last poitn in matrix added after operation 
				// An unchanged hit point and reflection means the path still holds, so the next
				// segment is checked without rebuilding.
				if(lPoint[currBounceID + 1].bouncePos == hit.point && lPoint[currBounceID + 1].bounceDir == reflect){ //check Collide To Same Object
					currBounceID ++;
					canRayCount --;
					continue;
				}
					
					bool isWelded = false;
					bool energyOnOff = false;

			   		if(energyStay){
					  	 energyOnOff = true;
					}else if(hardEnd){ // if hit object hardEnd true isWeld
					  	 isWelded = true;
					}
					// The path changed: segments after this one are dropped, this one is cut to
					// the new hit distance, and the whole path is traced again in a recursive
					// call.
					lPoint = resetPoints(currBounceID, lPoint[currBounceID].bouncePos, hit.point, isWelded, energyOnOff);
					recalculateLaser(); //reseting points and recalculate raycasting
					break;
				}
				
				//adding point to matrix cell
				LaserPoint nextBounce = new LaserPoint();
				nextBounce.bouncePos = hit.point;
				nextBounce.bounceDir = reflect;
				lPoint = DynamicArray.AddItemToArray<LaserPoint>(lPoint, nextBounce);

				// totalDist is only set once the segment's end is known; addLaserDistance stops
				// growing it there.
				lPoint[currBounceID].totalDist = Vector3.Distance(hit.point, lPoint[currBounceID].bouncePos);
				currBounceID ++;
				canRayCount --;
				
				//setting weld effect on hit object
				if(hardEnd){
					laserEndEffectWeld.transform.position = hit.point;
					laserEndEffectWeld.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
					applyDamage(hit.transform);
				}
				//energy effect on
				if(energyStay){
					laserEndEffectEnergy.transform.position = hit.point;
					laserEndEffectEnergy.transform.rotation = Quaternion.FromToRotation(Vector3.forward, lPoint[currBounceID-1].bounceDir);
					setEnergyOnOff(hit.transform);
				}
				
			}else{
				// Nothing was hit and the segment had already reached its old end, so the obstacle
				// is gone and the segment is reopened as a free-growing end.
				if(lPoint[currBounceID].totalDist <= lPoint[currBounceID].currDist){
					lPoint = resetPoints(currBounceID, lPoint[currBounceID].bouncePos, lPoint[currBounceID].bouncePos + lPoint[currBounceID].bounceDir.normalized* lPoint[currBounceID].currDist, false, false);
				}  
				//setting last point position
				lastPoint = lPoint[currBounceID].bouncePos + lPoint[currBounceID].bounceDir.normalized* lPoint[currBounceID].currDist;
				
				break;
			}
		}
	}



void updateMesh(){

	addLaserDistance();
		
	//set the number of matrix
	int vertexCount = lPoint.Length;
	// A beam still growing or just shortened needs one extra vertex at lastPoint for its tip.
	if(canRayCount > 0 || directionChanged == true){
		vertexCount ++;
	}
	c_line.SetVertexCount(vertexCount);

	for (int i = 0; i < lPoint.Length; i++) { //set matrix world positions
		c_line.SetPosition(i, c_line.transform.InverseTransformPoint(lPoint[i].bouncePos));
	}

	if (canRayCount > 0 || directionChanged == true){ //set last world positions

		c_line.SetPosition(lPoint.Length, c_line.transform.InverseTransformPoint(lastPoint));
	}
	
	c_line.UpdateMesh(Camera.main);

}



public LaserPoint[] resetPoints(int endID, Vector3 bouncePos, Vector3 endPos, bool weldStay, bool energyStay){ 

	float dist = Vector3.Distance(bouncePos, endPos);
	directionChanged = true;  

	// Keeps entries 0 to endID and discards every later bounce.
	LaserPoint[] newArray = new LaserPoint[endID + 1]; //copy lPoint to newArray and inject totalDist -1
		
	for (int i = 0; i < newArray.Length; i++) {
		newArray[i] = lPoint[i]; 
	}

	// Damage and energy are released when the beam pulls back by more than two frames of travel
	// from where it was, or when the new end is not a weld or energy target.
	if(dist + speed * Time.deltaTime * 2 <= newArray[endID].currDist || weldStay == false){  
		applyDamage(null); 
	}

	if(dist + speed * Time.deltaTime * 2 <= newArray[endID].currDist || energyStay == false){ 
		setEnergyOnOff(null);
	}

	newArray[endID].currDist = dist; 
	newArray[endID].totalDist = -1; 
	//saving last point position
	lastPoint = lPoint[endID].bouncePos + lPoint[endID].bounceDir * dist;
	return newArray;
}

void addLaserDistance(){ 

	if(canRayCount <= 0){
		return;
	}

	float addDist = speed * Time.deltaTime; 

	// Length beyond a finished segment's end is passed on to the next one, so a bounce does not
	// lose a frame of growth.
	for (int i = 0; i < lPoint.Length; i++) { 

		if(lPoint[i].currDist < lPoint[i].totalDist || lPoint[i].totalDist == -1){
			lPoint[i].currDist += addDist; 
			if(lPoint[i].currDist > lPoint[i].totalDist && lPoint[i].totalDist != -1){
				if(i == lPoint.Length-1){ 
					continue;// if last point continue other point operations (when not exist point give gap operation)
				}
				lPoint[i+1].currDist += (lPoint[i].currDist - lPoint[i].totalDist);
			}	
		}
		
	}

}

bool isStringInArray(string tag, string[] strArray){



	for (int i = 0; i < strArray.Length; i++) {

	if(strArray[i] == tag){
   		return true;
	}
}

	return false;
}

/// <summary>
/// Sends damageOn to the current target and damageOff to the previous one; passing null releases
/// whatever is held.
/// </summary>
void applyDamage(Transform hit){
	if(hit != null){ //if hitting weldable
			 
		laserEndEffectEnergy.stopEmit(); // if welding energy off
					
		if(isDamage == false){ // it isnt weldable
			return;
		}
		if(isEndEffect == true){ //end effect on
		laserEndEffectWeld.emitLoop(false);
		}
	
	hit.SendMessage("damageOn", SendMessageOptions.DontRequireReceiver );
	if(damageToDevice != null && damageToDevice != hit){
		damageToDevice.SendMessage("damageOff", SendMessageOptions.DontRequireReceiver );
	}
}else{ //if hitting object not weldable 
	laserEndEffectWeld.stopEmit();
	if(damageToDevice){
		damageToDevice.SendMessage("damageOff", SendMessageOptions.DontRequireReceiver );
	}
}
	damageToDevice = hit;   
}	

/// <summary>
/// Only remembers the powered device; no message is sent to it here.
/// </summary>
void setEnergyOnOff(Transform energyOnOF){
	if(energyOnOF != null){

		laserEndEffectWeld.stopEmit(); //laser welding on emition off

		if(isEnergy == false){  //is energy start opertaion
			return;
		}
		if(isEndEffect == true){ //end effect on
		laserEndEffectEnergy.emitLoop(false);
		}
	}else{ // when energy emition off
		laserEndEffectEnergy.stopEmit();
	}
	
	energyForDevice = energyOnOF; 
}




}
