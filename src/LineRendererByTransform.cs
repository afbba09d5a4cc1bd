/*
 * Every frame resizes the sibling LineRenderer to the points array and copies each point's local
 * or world position into it, so the line follows moving transforms.
 */
using UnityEngine;

public class LineRendererByTransform : MonoBehaviour {

	public Transform[] points;

	private LineRenderer lineRenderer;
	public bool useLocalPosition = true;

	void Start () {
		lineRenderer = GetComponent<LineRenderer>();
	}


	void Update () {
		lineRenderer.SetVertexCount(points.Length);
		for(int i=0; i < points.Length; i++){
			if (useLocalPosition)
				lineRenderer.SetPosition(i, points[i].localPosition);
			else
				lineRenderer.SetPosition(i, points[i].position);
		}
	}
}
