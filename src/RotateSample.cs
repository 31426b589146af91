using UnityEngine;

/// <summary>
/// Amount is in degrees per second; scaling by deltaTime keeps the spin rate independent of frame
/// rate.
/// </summary>
public class RotateSample : MonoBehaviour {
	public Vector3 amount;
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(amount * Time.deltaTime);
	}
}
