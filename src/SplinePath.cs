using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SplinePath : ScriptableObject{
    public delegate void PathEditCallBack();

    // Internally stored points that make up the path
    public List<Vector3> m_points;

    // Empty constructor
    public SplinePath(){
        m_points = new List<Vector3>();
    }

    // Constructor using a vector 3 array
    public SplinePath(Vector3[] points) {
        m_points = new List<Vector3>(points);
    }

    // Constructor using a vector 3 list
    public SplinePath(List<Vector3> points) {
        m_points = new List<Vector3>(points);
    }

    // Operator[] overload for low level access
    public Vector3 this[int i]{
        get { return m_points[i]; }
        set { m_points[i] = value; }
    }

    // Converts the points into an array
    public Vector3[] ToArray(){
        return m_points.ToArray();
    }

    // Gets the total path length of the spline
    public float PathLength{
        get{ return iTween.PathLength( m_points.ToArray() ); }
    }
	
    // Add a point to the path
    public void AddPoint( Vector3 newPoint ){
        m_points.Add( newPoint );
    }

    // Gets the size of the path
    public int Size{
        get{ return m_points.Count; }
    }

    // Visualize the path using gizmos
    public void DrawPathGizmo( Transform trans , int divisions = 10 ){
        Gizmos.color = Color.cyan;

        for (int i = 0; i < m_points.Count; i++ ){
            Gizmos.DrawWireSphere( trans.TransformPoint( m_points[i] ), 2 );
        }

        // The spline is only interpolated from four points on; fewer just get spheres.
        if (m_points.Count > 3){
            Gizmos.color = Color.blue;
            List<Vector3> allPoints = SplineVectorsFromPath( divisions );

            // Converts points to world space in place, back to front, each just before the line
            // that uses it.
            allPoints[allPoints.Count - 1] = trans.TransformPoint( allPoints[allPoints.Count - 1] );
            for (int i = allPoints.Count - 1; i > 0; i--){
                allPoints[i - 1] = trans.TransformPoint( allPoints[i - 1] );
                Gizmos.DrawLine( allPoints[i] , allPoints[i - 1] );
            }
        }
    }

    // Construct a list of points that make up the spline basically, essentially interpolates on the spline so that we can create a pretty line.
    public List<Vector3> SplineVectorsFromPath( int divisions = 10 ){
        List<Vector3> points = new List<Vector3>();

        // Gives Count*divisions+1 samples at even fractions from 0 to 1 inclusive; 4 points and 5
        // divisions give 21 samples, step 0.05. Spacing is by curve parameter, not distance.
        int totalPoints = m_points.Count * divisions;

        for (int i = 0; i <= totalPoints; i++){
            points.Add( iTween.PointOnPath( m_points.ToArray() , i / (float)totalPoints ) );
        }
        return points;
    }

    // Puts the gameobject on the path using the percentage along the path
    public void PutOnPath(GameObject go, float perc ){
        Vector3[] arrayPoints = m_points.ToArray();
        Vector3 onPathVector = iTween.PointOnPath( arrayPoints , perc );
        // The heading comes from a point 1% further along; the object's right axis is turned to
        // face it.
        Vector3 aheadVector = iTween.PointOnPath( arrayPoints , perc + 0.01f );

        go.transform.position = onPathVector;
        go.transform.right = Vector3.Normalize(aheadVector - onPathVector);
    }

    // Get the point on the path given a percentage along the path
    public Vector3 PointOnPath( float perc ){
        Vector3[] arrayPoints = m_points.ToArray();
        return iTween.PointOnPath(arrayPoints, perc);
    }

    // Do all of the graphical editing, should be called in an update on whatever object is using the path
    public void PathEdit( PathEditCallBack callback ){
        // A mouse outside the game view returns before any raycast.
        if ( Input.mousePosition.x < 0 || Input.mousePosition.x > Screen.width || Input.mousePosition.y < 0 || Input.mousePosition.y > Screen.height) { return; } // don't raycast off screen
        RaycastHit hit;

        if ( Physics.Raycast( Camera.main.ScreenPointToRay(Input.mousePosition), out hit )){

            // New points sit half a unit above the surface that was hit.
            Vector3 newPoint = hit.point + Vector3.up * 0.5f;

            if ( Input.GetMouseButtonDown(0) ){
                m_points.Add(newPoint);
                // Fires on every click once four or more points exist, the minimum Road needs to
                // build.
                if( m_points.Count > 3 && callback != null){
                    callback();
                }
            }
        }
    }
}
