/*
 * Sweeps scanTransform from startPoint to endPoint and back with the projector on, easing each leg
 * through posBySpeedCurve. It runs scanCount round trips, or repeats forever when isLooped.
 * Otherwise it then turns the projector off and messages onScanDone.
 */
using UnityEngine;

public class Scan : MonoBehaviour {

	public GameObject onScanDone;
	public Transform scanTransform;
	public Projector scanProjector;
	public bool isScanning = false;
	public bool isLooped = false;
	public bool withReturn = true;
	public int scanCount = 2;
	public float speed = 10.0f;
	public AnimationCurve posBySpeedCurve = new AnimationCurve(new Keyframe(0,0),new Keyframe(1,1));
	private float currTime;
	public Transform startPoint;
	public Transform endPoint;
	
	private float totalDist;
	private float totalTime;
	private bool isReturning;
	private int currScanCount;
	
	public PlayAudio scanAudio;
	
	void Start () {
		scanProjector.enabled = false;
	}
	
	void Update () {
		if(isScanning){
			// currTime grows by deltaTime * speed while a leg lasts distance / speed, so a leg
			// takes distance / speed² seconds; e.g. 20 units at speed 10 take 0.2 s.
			currTime = Mathf.Clamp(currTime + (Time.deltaTime*speed),0,totalTime);
			float posTime = posBySpeedCurve.Evaluate(currTime/totalTime);
			if(!isReturning){
				scanTransform.position = Vector3.Lerp(startPoint.position, endPoint.position, posTime);
			}else{
				scanTransform.position = Vector3.Lerp(endPoint.position, startPoint.position, posTime);
			}
			if(currTime >= totalTime){
				if(!isReturning){
					isReturning = true;
					scanAudio.enableAudio();
				}else{
					// Counts round trips: with scanCount 2 the second return ends the scan, and
					// values of 1 or less give a single round trip.
					if(currScanCount > 1){
						currScanCount--;
						isReturning = false;
						scanAudio.enableAudio();
					}else{
						if(isLooped){
							isReturning = false;
							scanAudio.enableAudio();
						}else{
							isScanning = false;
							scanProjector.enabled = false;
							if(onScanDone != null){
								onScanDone.SendMessage("fcExucuteFunctions");
							}
						}
					}
				}
				currTime = 0.0f;
			}
		}
	}
	
	//	External calls
	
	public void startScan(){
		isScanning = true;
		currTime = 0.0f;
		isReturning = false;
		totalDist = Vector3.Distance(startPoint.position, endPoint.position);
		totalTime = totalDist/speed;
		scanTransform.position = startPoint.position;
		currScanCount = scanCount;
		scanAudio.enableAudio();
		scanProjector.enabled = true;
	}
}
