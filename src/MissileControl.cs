/*
 * Flies a missile along a Catmull-Rom spline from the spawn point to a point above the touch, then
 * destroys itself. creatNewPath builds five control points and calls a_Start, which caches the
 * average chord length and dobaCesty. FixedUpdate then advances t each physics step, moves the
 * missile and aims it slightly ahead.
 */
using UnityEngine;

public class MissileControl : MonoBehaviour {

	public Transform missile;
	public BezierCurve sp;
	public float speed;
	Vector3 spawnPoint = Vector3.zero;
	float averageDistance;
	float dobaCesty;
	float t;


	void a_Start() {
		averageDistance =  sp.getTotalDistance() /  sp.getPointsCount();
		dobaCesty = Time.fixedDeltaTime * speed * sp.getTotalDistance();
		FixedUpdate();	
	}

	public void creatNewPath(Vector3 point1, Vector3 pointTouch, float endY) {
		Vector3[] tmpVec = new Vector3[5];
		// Mirrors the touch point about the spawn point, so the curve leaves the spawn heading
		// toward the target.
		tmpVec[0] = new Vector3(point1.x - (pointTouch.x-point1.x),point1.y + 0.3f,point1.z - (pointTouch.z-point1.z));
		tmpVec[1] = point1;
		tmpVec[2] = new Vector3(pointTouch.x,point1.y + 0,pointTouch.z);
		tmpVec[3] = new Vector3(pointTouch.x,endY,pointTouch.z);
		tmpVec[4] = new Vector3(pointTouch.x,endY+0.5f,pointTouch.z);
		spawnPoint = point1;


		float distance = new Vector2(pointTouch.x - point1.x,pointTouch.z - point1.z).magnitude;
		// For a touch almost straight below the spawn point, within 0.035 units horizontally, the
		// first control point drops and the second rises, so the curve still climbs.
		if(distance < 0.035f) {
			tmpVec[0] = new Vector3(point1.x - (pointTouch.x-point1.x),point1.y + -0.2f,point1.z - (pointTouch.z-point1.z));
			tmpVec[2] = new Vector3(pointTouch.x,point1.y + 0.3f,pointTouch.z);
		}
		sp.setBezierCurve(tmpVec);
		a_Start();	
	}

	void FixedUpdate() {
		// The t == 1 test only matches because the Clamp below stops t at exactly 1.
		if(!missile || t == 1) {
			Destroy(gameObject);
			return;
		}


		// Scales the step by average chord over current chord, which evens out speed across
		// sections of different length.
		float distanceT = Time.fixedDeltaTime * averageDistance / sp.getDistanceInPoints(t);
		t += distanceT;

		Vector3 temP;
		temP = sp.getnewPosition(t);
		float toSub = 0;
        float distan = Vector3.Distance(temP, missile.position);
        if(dobaCesty != 0)
        {
            toSub = distan / dobaCesty;
        }
		if(toSub != 0)
			t -= distanceT - distanceT / toSub;

		t = Mathf.Clamp(t,0,1);
		temP = sp.getnewPosition(t);


		missile.position = temP;


		Vector3 otoc = sp.getnewPosition(Mathf.Clamp(t + (0.001f),0,1));

		// The missile only turns toward its path once it has risen above the spawn height.
		if(missile.position.y > spawnPoint.y) {
			missile.LookAt(otoc);
		}
	}

}
