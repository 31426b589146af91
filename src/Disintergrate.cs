using UnityEngine;
using System.Collections;

/// <summary>
/// Swaps the renderer's material to disintergrateMat, fades it out over timeToTake seconds, then
/// destroys the object.
/// </summary>
public class Disintergrate : MonoBehaviour
{
	public Material disintergrateMat;
	public float timeToTake;

	IEnumerator Start()
	{
		renderer.material = disintergrateMat;
		Material mat = renderer.material;
		Color c = mat.color;
		for (float t = 0; t < timeToTake; t += Time.deltaTime)
		{
			c.a = 1 - t / timeToTake;
			mat.color = c;
			yield return null;
		}
		Destroy(gameObject);
	}
}
