/*
 * Holds the control points of a uniform Catmull-Rom spline and evaluates it. The first and last
 * points only shape the ends, so Interp(0) is pts[1] and Interp(1) is pts[Length-2]. At least 4
 * points are needed.
 */
using UnityEngine;

public class SplineBuilder {

	public int curPoint;
	public Vector3[] pts;
	float totalDist;
	bool isLooped;

	public SplineBuilder(params Vector3[] pts) {
		// Copies the points, so later changes to the caller's array don't move the curve.
		this.pts = new Vector3[pts.Length];
		for(int i = 0; i < pts.Length; i++) {
			this.pts[i] = pts[i];
		}
	}

	public void setIsLooped(bool loop) {
		isLooped = loop;
	}

	/// <summary>
	/// Sums chord lengths from zero. For 5 open points it adds pts[1]–pts[2] and pts[2]–pts[3],
	/// the sections the curve runs through.
	/// </summary>
	public void calculateTotalDistance() {
		totalDist = 0;
		for(int i = 0; i < pts.Length; i++) {
			if(isLooped) {
				if(i > pts.Length - 3)
					continue;
			} else if(i == 0 || i > pts.Length - 3) {
				continue;
			}
			totalDist += Vector3.Distance(pts[i],pts[i+1]);
		}
	}

	public void setSplinePoints(params Vector3[] pts) {
		this.pts = new Vector3[pts.Length];
		for(int i = 0; i < pts.Length; i++) {
			this.pts[i] = pts[i];
		}
	}

	public Vector3 Interp(float t) {
		int numSections = pts.Length - 3;
		// Caps the section at the last one, so t = 1 stays in range with u = 1.
		curPoint = Mathf.Min(Mathf.FloorToInt(t * numSections), numSections - 1);
		// For example, with 5 points and t = 0.75, there are 2 sections, curPoint is 1 and u is
		// 0.5.
		float u = t * numSections - curPoint;

		Vector3 a = pts[curPoint];
		Vector3 b = pts[curPoint + 1];
		Vector3 c = pts[curPoint + 2];
		Vector3 d = pts[curPoint + 3];

		return 0.5f * (
			(-a + 3f * b - 3f * c + d) * (u * u * u)
			+ (2f * a - 5f * b + 4f * c - d) * (u * u)
			+ (-a + c) * u
			+ 2f * b);
	}

	public float getTotalDistanc() {
		return totalDist;
	}
}
