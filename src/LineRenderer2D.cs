using UnityEngine;

/// <summary>
/// Flat strip in this object's XY plane, drawn by the Renderer beside it: each point has a
/// colour and a bottom and top UV, and a circle joins its last point back to the first.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class LineRenderer2D : MonoBehaviour {

	public bool isCircle;
	[SerializeField]
	float width = 0.05f;
	public Vector3[] points = new Vector3[0];
	Color[] colors = new Color[0];
	Vector2[] uvBottom = new Vector2[0];
	Vector2[] uvTop = new Vector2[0];
	Mesh lineMesh;

	/// <summary>
	/// New points start white with the UVs of a plain strip.
	/// </summary>
	public void SetVertexCount(int count){
		int old = points.Length;
		System.Array.Resize(ref points, count);
		System.Array.Resize(ref colors, count);
		System.Array.Resize(ref uvBottom, count);
		System.Array.Resize(ref uvTop, count);
		for (int i = old; i < count; i++) {
			colors[i] = Color.white;
			uvBottom[i] = new Vector2(0, 0);
			uvTop[i] = new Vector2(0, 1);
		}
	}

	public void SetPosition(int index, Vector3 pos){
		points[index] = pos;
	}

	public void SetColor(int index, Color color){
		colors[index] = color;
	}

	public void setUVs(int index, Vector2 bottom, Vector2 top){
		uvBottom[index] = bottom;
		uvTop[index] = top;
	}

	public void UpdateMesh(){
		if(lineMesh == null){
			lineMesh = new Mesh();
			GetComponent<MeshFilter>().mesh = lineMesh;
		}
		lineMesh.Clear();
		int count = points.Length;
		if(count < 2){
			return;
		}
		int segments = isCircle ? count : count - 1;
		Vector3[] vertices = new Vector3[count * 2];
		Color[] vColors = new Color[count * 2];
		Vector2[] uv = new Vector2[count * 2];
		int[] triangles = new int[segments * 6];
		for (int i = 0; i < count; i++) {
			Vector3 prev = (i > 0) ? points[i - 1] : (isCircle ? points[count - 1] : points[i]);
			Vector3 next = (i < count - 1) ? points[i + 1] : (isCircle ? points[0] : points[i]);
			Vector3 along = (next - prev).normalized;
			Vector3 side = new Vector3(-along.y, along.x, 0) * (width / 2f);
			vertices[i * 2] = points[i] - side;
			vertices[i * 2 + 1] = points[i] + side;
			vColors[i * 2] = colors[i];
			vColors[i * 2 + 1] = colors[i];
			uv[i * 2] = uvBottom[i];
			uv[i * 2 + 1] = uvTop[i];
		}
		for (int s = 0; s < segments; s++) {
			int a = s * 2, b = ((s + 1) % count) * 2, t = s * 6;
			triangles[t] = a; triangles[t + 1] = a + 1; triangles[t + 2] = b;
			triangles[t + 3] = b; triangles[t + 4] = a + 1; triangles[t + 5] = b + 1;
		}
		lineMesh.vertices = vertices;
		lineMesh.colors = vColors;
		lineMesh.uv = uv;
		lineMesh.triangles = triangles;
	}
}
