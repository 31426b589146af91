using UnityEngine;

/// <summary>
/// Swaps to the split mesh once physics is enabled on the object.
/// </summary>
public class SplitObject : BaseObject {
	
	public Transform stationaryObj;
    public Mesh splitMesh;
	MeshFilter mf;
	// Use this for initialization
	private void Awake()
	{
		mf = GetComponent<MeshFilter>();
	    
	}
	private void Split()
	{
		mf.mesh = splitMesh;
	    
	}
    public override void EnablePhysics()
    {
        // The mesh is swapped before the base call, so OnEnabledPhysics listeners already see the
        // split shape.
        Split();
        base.EnablePhysics();
    }

}
