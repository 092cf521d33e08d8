/*
 * Wraps a SplineBuilder made from given points and answers position and distance queries for a
 * parameter t from 0 to 1. setBezierCurve must run first, because every other method reads crs.
 */
using UnityEngine;

public class BezierCurve : MonoBehaviour {

	SplineBuilder crs;
	public LineRenderer lr;

	public void setBezierCurve(Vector3[] pos) {
		crs = new SplineBuilder(pos);
		
		crs.calculateTotalDistance();
	}

	public float getDistanceInPoints(float t) {
		int i = crs.pts.Length - 3;
		// Picks the first point of the section t falls in. With 5 points i = 2, and t = 1 gives
		// min(2, 1) + 1 = 2, so the end lands in the last section, pts[2]→pts[3].
		int start = Mathf.Min(Mathf.FloorToInt(t*i),i-1) + 1;

		return Vector3.Distance(crs.pts[start],crs.pts[start+1]);
	}
	
	public float getDistanceFromStart(float t) {
		int i = crs.pts.Length - 3;
		int start = Mathf.Min(Mathf.FloorToInt(t*i),i-1) + 1;


		// Example with 5 points: i = 2. At t = 0.75, start = 2 and sectionPart = 0.5, so the result is
		// half of pts[2]→pts[3] plus pts[1]→pts[2].
		float sectionSize = 1f/i;
		float endP = Mathf.Min(Mathf.FloorToInt(t*i),i-1);
		float startDis = sectionSize * endP;
		float endDis = sectionSize * (endP + 1f);
		float distD = t - startDis;
		float sectionPart = Mathf.Lerp(0f,1f,distD / (endDis - startDis));



		float tmpdelka = Vector3.Distance(crs.pts[start],crs.pts[start+1]) * sectionPart;
		// Adds whole chords back down to pts[1]. pts[0] only shapes the curve, so its chord is
		// never counted.
		for(int g = start - 1; g > 0; g--) {
			tmpdelka += Vector3.Distance(crs.pts[g],crs.pts[g+1]);
		}

		return tmpdelka;
	}

	public Vector3 getnewPosition(float t) {
		return crs.Interp(t);
	}
	
	public float getPointsCount(){
		// Counts the points the curve runs through, pts[1] to pts[Length-2]. 5 points give 3.
		return crs.pts.Length - 2;
	}

	public float getTotalDistance() {
		return crs.getTotalDistanc();
	}

}
