/*
 * Randomizes yaw, vertical scale by up to ±0.1 and vertical texture offset once.
 */
using UnityEngine;

public class WispySmoke : MonoBehaviour {

	void Start () {
		transform.Rotate(0f, Random.value * 360, 0f);
		transform.localScale += Vector3.up * Random.Range(-0.1f, 0.1f);
		renderer.material.SetTextureOffset("_MainTex", new Vector2(0f, Random.value));
	}
}
