using UnityEngine;
using System.Collections.Generic;

public class Road : MonoBehaviour{
	// The material that should be instantiate on the mesh renderer
	public Material mat;
	// How wide is the road
	public float scale;
	// Spline path associated with this road
	public SplinePath path;

	// Internal - For our sake, cache the squiggly line renderer
	LineRendererII lineRenderer;
	// Internal - For debugging
	List<Vector3> splinePoints;
	// Number of interpolated spline points per path point
	public int divisions = 5;

	void Start(){
	}

	// Destroy and then create the road, so that we always have the most up to date info
	[ContextMenu("Create Update Mesh")]
	public void CreateInEdit(){
		// We're gunna destroy it when something needs to respawn
		if (lineRenderer != null){
			// LineRendererII's own OnDestroy is called by hand first; DestroyImmediate is used
			// because this runs from a context menu in edit mode, where Destroy cannot be used.
			lineRenderer.OnDestroy();
			DestroyImmediate( lineRenderer);
			lineRenderer = null;
		}

		// Only build if we're over a certain size
		if( path != null && path.Size > 3){
			lineRenderer = gameObject.AddComponent(typeof(LineRendererII)) as LineRendererII;
			// Awake is called directly so the renderer is set up before the setters below run.
			lineRenderer.Awake();
			lineRenderer.SetMaterial(mat);
			lineRenderer.SetClosed(false);
			lineRenderer.SetUpType(LineRendererII.UpType.WorldUp);
			SetupMeshes();
		}
	}

	void Init(){
		//initialize line renderer from LineRendererII script
		lineRenderer = gameObject.AddComponent(typeof(LineRendererII)) as LineRendererII;
		lineRenderer.SetMaterial(mat);
		lineRenderer.SetClosed(false);
		lineRenderer.SetUpType(LineRendererII.UpType.WorldUp);
	}

	void SetupMeshes(){
		// Create the spline points
		splinePoints = path.SplineVectorsFromPath( divisions );
		// Set the road positions(road meaning the dark road bit)
		lineRenderer.SetPositions(0, splinePoints.ToArray(), Space.Self);
		lineRenderer.SetWidth(scale, scale);
	}

	// Visualize the path
	void OnDrawGizmosSelected() {
		// Set the gizmo color
		Gizmos.color = Color.cyan;

		if (path) {
			if( splinePoints != null && splinePoints.Count > 1){

				// Starts at 1 so each step can draw back to the previous point; point 0 gets no
				// cube.
				for( int i = 1; i < splinePoints.Count; i++){
					Gizmos.DrawCube( transform.TransformPoint( splinePoints[i] ) , Vector3.one );
					Gizmos.DrawLine( transform.TransformPoint( splinePoints[i - 1] ), transform.TransformPoint( splinePoints[i] ) );
				}

			}else{

				// Draw the path
				path.DrawPathGizmo(transform, divisions );

			}
		}
	}
}
