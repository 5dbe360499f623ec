/*
 * Evaluates a cubic Bezier curve from four control points and draws it as a green polyline while
 * the object is selected in the editor.
 */
using UnityEngine;

public class Bezier : MonoBehaviour
{
	public Vector3 P0 = Vector3.zero;

	public Vector3 P1 = new Vector3(0f, 0f, 100f);

	public Vector3 P2 = new Vector3(100f, 0f, 100f);

	public Vector3 P3 = new Vector3(100f, 0f, 0f);

	private int maxLineLength = 25;

	public Vector3 Evaluate(float t)
	{
		t = Mathf.Clamp(t, 0f, 1f);
		float oneMinusT = 1f - t;
		// Bernstein form; e.g. with the default points, t = 0.5 gives (P0 + 3P1 + 3P2 + P3)/8 =
		// (50, 0, 75).
		return oneMinusT * oneMinusT * oneMinusT * this.P0 + 3f * t * oneMinusT * oneMinusT * this.P1 + 3f * t * t * oneMinusT * this.P2 + t * t * t * this.P3;
	}

	public void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		for (int i = 1; i <= this.maxLineLength; i++)
		{
			// 25 segments cover t from 0 to 1.
			float t = ((float)i - 1f) / (float)this.maxLineLength;
			float t2 = (float)i / (float)this.maxLineLength;
			Gizmos.DrawLine(this.Evaluate(t), this.Evaluate(t2));
		}
	}
}
