/*
 * Fills a UI sprite's geometry from a custom mesh instead of the sprite rectangle, and runs in
 * edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIMeshSprite : UISprite 
{ 
	public Mesh customMesh; 
	
	public override void OnFill (BetterList<Vector3> verts, BetterList<Vector2> uvs, BetterList<Color32> cols)
	{
		Color32 white = color;
		string result = "Tris: "; 
		
		foreach(int i in customMesh.triangles) {
			result = result + i.ToString() + " , "; 
		}
		
		// Each step reads the first four indices of a six-index block and emits four vertices,
		// each with the mesh's UV and the sprite's color.
		for(int i = 0; i< customMesh.triangles.Length ; i += 6) { 
			int index = customMesh.triangles[i]; 
			// Flattens the vertex onto the UI plane by mapping x and z to negated x and y; for
			// example, (2, 0, 3) becomes (-2, -3, 0).
			verts.Add(new Vector3(-customMesh.vertices[index].x, -customMesh.vertices[index].z, 0));
			uvs.Add(customMesh.uv[index]); 
			cols.Add(white); 
			
			index = customMesh.triangles[i+1];  
			verts.Add(new Vector3(-customMesh.vertices[index].x, -customMesh.vertices[index].z, 0));
			uvs.Add(customMesh.uv[index]); 
			cols.Add(white); 
			
			index = customMesh.triangles[i+2];  
			verts.Add(new Vector3(-customMesh.vertices[index].x, -customMesh.vertices[index].z, 0));
			uvs.Add(customMesh.uv[index]); 
			cols.Add(white); 
			
			index = customMesh.triangles[i+3];  
			verts.Add(new Vector3(-customMesh.vertices[index].x, -customMesh.vertices[index].z, 0));
			uvs.Add(customMesh.uv[index]); 
			cols.Add(white); 
		} 
	} 
} 	
