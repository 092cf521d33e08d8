/*
 * Animates a line toward endPoint each frame in a repeating cycle. lTime advances by lSpeed per
 * second and wraps once it reaches 6. The line's far end grows from the origin to endPoint while
 * lTime goes from 0 to 1, and its alpha follows a sine.
 */
using UnityEngine;

public class LightningStrike : MonoBehaviour {
	public Transform endPoint;
	public LineRenderer line;

	private float totalDist;
	public float lSpeed = 10;
	public float lTime;
	public Color lineColor;
	private float alpha;
	public float tiltX = 1;
	public float scale = 1;
	
	void Start() {
		
	}
	
	void Update() {
		UpdatePositions();
	}
	
	void UpdatePositions() {
		
		
		totalDist = Vector3.Distance (line.transform.position, endPoint.position);
	    
		line.transform.LookAt(endPoint.position);
		endPoint.localPosition = new Vector3(0, 0, Vector3.Distance (line.transform.position, endPoint.transform.position));
	
		if (lTime >= 6) lTime = 0;
		lTime += Time.deltaTime * lSpeed;
		// The sine is positive only for lTime between 0.5 and 3.5, and Lerp clamps its doubled
		// value to [0, 1], so alpha is 0 outside that span.
		alpha = Mathf.Lerp(0, 1, Mathf.Sin((lTime - 0.5f) * 1/3f * Mathf.PI) * 2);
		
		line.SetColors(new Color(lineColor.r, lineColor.g, lineColor.b, alpha), new Color(lineColor.r, lineColor.g, lineColor.b, Mathf.Lerp(0, alpha, lTime)));
		
		Vector3 shiftPoint = Vector3.Lerp(Vector3.zero, endPoint.localPosition, lTime);
	     
		line.SetPosition(1, shiftPoint);
		 
		line.material.mainTextureScale = new Vector2 (Mathf.Lerp (0, 1, shiftPoint.magnitude / totalDist), line.material.mainTextureScale.y);
	
	}
}
