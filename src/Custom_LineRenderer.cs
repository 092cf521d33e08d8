using UnityEngine;

/// <summary>
/// Laser beam line: points are given in this object's local space, and UpdateMesh builds a strip
/// of width that always faces the camera.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Custom_LineRenderer : MonoBehaviour {

	[SerializeField]
	float width = 0.05f;
	public Vector3[] points = new Vector3[0];
	Mesh lineMesh;

	public void SetVertexCount(int count){
		System.Array.Resize(ref points, count);
	}

	public void SetPosition(int index, Vector3 localPos){
		points[index] = localPos;
	}

	/// <summary>
	/// Two vertices per point, pushed apart across the line and across the view direction, so the
	/// strip is seen face on from the camera.
	/// </summary>
	public void UpdateMesh(Camera cam){
		if(lineMesh == null){
			lineMesh = new Mesh();
			GetComponent<MeshFilter>().mesh = lineMesh;
		}
		lineMesh.Clear();
		if(points.Length < 2){
			return;
		}
		Vector3 camPos = cam != null ? transform.InverseTransformPoint(cam.transform.position) : points[0] + Vector3.up;
		Vector3[] vertices = new Vector3[points.Length * 2];
		Vector2[] uv = new Vector2[points.Length * 2];
		int[] triangles = new int[(points.Length - 1) * 6];
		for (int i = 0; i < points.Length; i++) {
			Vector3 along = (i < points.Length - 1) ? points[i + 1] - points[i] : points[i] - points[i - 1];
			Vector3 side = Vector3.Cross(along, camPos - points[i]).normalized * (width / 2f);
			vertices[i * 2] = points[i] - side;
			vertices[i * 2 + 1] = points[i] + side;
			float u = (float)i / (points.Length - 1);
			uv[i * 2] = new Vector2(u, 0);
			uv[i * 2 + 1] = new Vector2(u, 1);
			if(i < points.Length - 1){
				int t = i * 6, v = i * 2;
				triangles[t] = v; triangles[t + 1] = v + 1; triangles[t + 2] = v + 2;
				triangles[t + 3] = v + 2; triangles[t + 4] = v + 1; triangles[t + 5] = v + 3;
			}
		}
		lineMesh.vertices = vertices;
		lineMesh.uv = uv;
		lineMesh.triangles = triangles;
	}
}
