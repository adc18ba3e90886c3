/*
 * Draws a quadratic Bezier curve through the required LineRenderer. Start sizes it to sections
 * vertices, and Plot then samples the curve from p0 to p1, with c0 as the control point.
 */
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class Bezier : MonoBehaviour {
	LineRenderer lineRenderer;
	public int sections = 10;

	void Start() {
		lineRenderer = this.GetComponent(typeof(LineRenderer)) as LineRenderer;
		lineRenderer.SetVertexCount(sections);
	}
	
	public Vector3 GetQuadraticCoordinates(float t, Vector3 p0, Vector3 c0, Vector3 p1) {
		return Mathf.Pow(1f - t, 2) * p0 + 2f * t * (1f - t) * c0 + Mathf.Pow(t, 2) * p1;
	}
	
	public void Plot (Vector3 p0, Vector3 c0, Vector3 p1) {
		float interpolant;
		for(int i = 0; i < sections; i++) {
			// With sections 10, i runs 0 to 9 and t goes 0, 1/9, … 1, so the first and last
			// vertices land exactly on p0 and p1.
			interpolant = (float)i / (float)(sections - 1);
			lineRenderer.SetPosition (i, GetQuadraticCoordinates (interpolant, p0, c0, p1));
		}
	}
}
