using UnityEngine;

/// <summary>
/// Follows the pointer over the terrain. A vulnerable object entering its trigger collider is
/// sucked; one leaving it is flung up and out.
/// </summary>
public class Twister : MonoBehaviour
{
	public float m_scoreMultiplier = 1f;
	public BaseEffect m_effect;
	public EffectType ActiveEffect = EffectType.None;
	public float m_speed = 10f;
	public float m_flingForce = 30f;

	void Update()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 1000, 1 << LayerMask.NameToLayer("Terrain")))
		{
			// Moves in the horizontal plane only, keeping its own height.
			Vector3 target = new Vector3(hit.point.x, transform.position.y, hit.point.z);
			transform.position = Vector3.MoveTowards(transform.position, target, m_speed * Time.deltaTime);
		}
	}

	void OnTriggerEnter(Collider other)
	{
		ITwisterVunerable vuln = (ITwisterVunerable)other.GetComponent(typeof(ITwisterVunerable));
		if (vuln != null)
		{
			vuln.isBeingSucked = true;
			vuln.Suck(this);
		}
	}

	void OnTriggerExit(Collider other)
	{
		ITwisterVunerable vuln = (ITwisterVunerable)other.GetComponent(typeof(ITwisterVunerable));
		if (vuln != null)
		{
			vuln.isBeingSucked = false;
			vuln.Fling(this);

			Rigidbody body = other.rigidbody;
			if (body && !body.isKinematic)
			{
				Vector3 outward = other.transform.position - transform.position;
				outward.y = 0;
				body.AddForce((outward.normalized + Vector3.up).normalized * m_flingForce, ForceMode.VelocityChange);
			}
		}
	}
}
