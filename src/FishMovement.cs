/*
 * Each frame sets the material's _FlipSpeed to sin(time × flipTime), so the value swings between
 * -1 and 1.
 */
using UnityEngine;
	
public class FishMovement : MonoBehaviour 
{
	public float flipTime;
	void Update()
	{
		renderer.material.SetFloat("_FlipSpeed", Mathf.Sin (Time.time * flipTime));
	}
}
