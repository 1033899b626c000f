/*
 * Builds and keeps a one-quad mesh that draws a textured rectangle. Build allocates the vertex,
 * colour, UV and triangle arrays, creates the mesh once, and fills it through UpdateColors,
 * UpdateSize and UpdateUVs. Those update methods write into the arrays and the mesh that Build
 * sets up, so Build must run first. Awake does that, and selecting the object in the editor
 * rebuilds it so inspector edits show. Corners run top-left, top-right, bottom-right, bottom-left,
 * starting at the origin and extending right by Wymiary.x and down by Wymiary.y. The quad is then
 * shifted by Pozycja according to Zaczepienie.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class FastGUITextureC : MonoBehaviour
{
	public enum eZaczepienie
	{
		LewyGorny, PrawyGorny, LewyDolny, PrawyDolny, Center
	}
	
	Vector3[] newVertices;
	Vector3[] newNormals;
	Color[] newColors;
	int[] newTriangles;
	Vector2[] newUVs;
	
	public Vector2 UvStart = new Vector2();
	public Vector2 UvWidth = new Vector2();
	
	public Vector2 Pozycja = new Vector2();
	public Vector2 Wymiary = new Vector2();
	
	public eZaczepienie Zaczepienie;	
	
	Mesh mesh;
	
	float org_pos;

	// Use this for initialization
	void Awake ()
	{
		Build();
	}
	
	
	public void Build()
	{
		newVertices = new Vector3[4];
		newNormals = new Vector3[4];
		newUVs = new Vector2[4];
		
		newTriangles = new int[6];
		newColors = new Color[4];
		newColors[0] = new Color(1,1,1,1);
		newColors[1] = new Color(1,1,1,1);
		newColors[2] = new Color(1,1,1,1);
		newColors[3] = new Color(1,1,1,1);
		
		// Two triangles, 0-1-3 and 1-2-3, split the quad along the diagonal between corners 1 and
		// 3.
		newTriangles[0] = 0;
		newTriangles[1] = 1;
		newTriangles[2] = 3;
	
		newTriangles[3] = 1;
		newTriangles[4] = 2;
		newTriangles[5] = 3;
	
		if (!mesh)
		{
			mesh = new Mesh();
			(GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = mesh;
		}
		
		mesh.Clear();
		mesh.vertices = newVertices;
		mesh.normals = newNormals;
		
		// Each rebuild resets alpha to fully opaque.
		UpdateColors(1);
		UpdateSize();
		UpdateUVs();
		
		mesh.subMeshCount = 1;
		mesh.SetTriangles(newTriangles, 0);
		mesh.RecalculateBounds();
	}
	
	public void SetStartUV(Vector2 startUV)
	{
		UvStart = startUV;
		UpdateUVs();
	}
	
	
	public void UpdateUVs()
	{
		// V is flipped (1 minus y), so UvStart counts down from the texture's top. For example,
		// start (0.25,0.5) with width (0.25,0.25) spans v from 0.5 down to 0.25.
		newUVs[0] = new Vector2(UvStart.x, 1-UvStart.y);
		newUVs[1] = new Vector2(UvStart.x+UvWidth.x, 1-UvStart.y);
		newUVs[2] = new Vector2(UvStart.x+UvWidth.x, 1-UvStart.y-UvWidth.y);
		newUVs[3] = new Vector2(UvStart.x, 1-UvStart.y-UvWidth.y);
		
		mesh.uv = newUVs;
	}
	
	public void UpdateColors(float alpha)
	{
		newColors[0].a = alpha;
		newColors[1].a = alpha;
		newColors[2].a = alpha;
		newColors[3].a = alpha;
		mesh.colors = newColors;
	}
	
	public void UpdateSize()
	{
		newVertices[0] = new Vector3(0,0,0);
		newVertices[1] = new Vector3(Wymiary.x,0,0);
		newVertices[2] = new Vector3(Wymiary.x, -Wymiary.y,0);
		newVertices[3] = new Vector3(0,-Wymiary.y);
		
		Vector2 org = Pozycja;
		// LewyGorny needs no shift, because the quad already hangs from its top-left corner.
		switch (Zaczepienie)
		{
		case eZaczepienie.Center:
			// With a 100x40 size, Center moves the top-left corner by (-50,+20), which centres the
			// quad on Pozycja.
			org.x -= Wymiary.x/2;
			org.y += Wymiary.y/2;
			break;
		case eZaczepienie.PrawyGorny:
			org.x -= Wymiary.x;
			break;
		case eZaczepienie.LewyDolny:
			org.y += Wymiary.y;
			break;
		case eZaczepienie.PrawyDolny:
			org.x -= Wymiary.x;
			org.y += Wymiary.y;
			break;
		}
		
		newVertices[0].x += org.x;
		newVertices[0].y += org.y;
		newVertices[1].x += org.x;
		newVertices[1].y += org.y;
		newVertices[2].x += org.x;
		newVertices[2].y += org.y;
		newVertices[3].x += org.x;
		newVertices[3].y += org.y;
		
		mesh.vertices = newVertices;
	}
	
	void OnDrawGizmosSelected()
	{
		Build();
	}
}
