/*
 * Implements a prop that shatters on any fling: it waits as a kinematic trigger, and a fling
 * reveals a hidden spawned object, destroys itself and awards the fling score. Sucking does
 * nothing.
 */
using UnityEngine;

public class FragileObject : MonoBehaviour, ITwisterVunerable {
	
	#region Public vars
		
    [SerializeField] protected ObjectType objectType;
	public ObjectType Type
	{
		get { return objectType; }
	}

	public GameObject m_objectToSpawn;
	GameObject m_localFx;

	
    [SerializeField]
    protected int flungScore = 1000;
	
	public event System.Action OnFlung;
	public event System.Action OnSucked;
	
	public bool isBeingSucked { get; set; }
	public bool isBeingFlung { get; set; }
	public int FlungScore {
		get { return flungScore; }
		set { flungScore = value; }
	}
#endregion
	
	#region Monobehaviour
	
	public virtual void Start() {
		if(!rigidbody) {
			gameObject.AddComponent<Rigidbody>();
		}
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		collider.isTrigger = true;
		
		if(m_objectToSpawn) {
			// Deactivating the prefab first makes the copy start hidden; parenting it to the level
			// manager keeps it after this object is destroyed.
			m_objectToSpawn.SetActive(false);
			m_localFx = (GameObject)Instantiate(m_objectToSpawn, transform.position, Quaternion.identity);
			m_localFx.transform.parent = LevelManager.Singleton.transform;
		}
		
	}
	
	
	#endregion
	
	#region Custom
	
	public void Suck(Twister twister) {
		
	}
	
	public void Fling(Twister twister) {
		BreakUp();
		// Destroy is deferred to the end of the frame, so stats and score still receive this
		// object.
		StatsManager.ObjectLanded(this, 9999, true);
		GameManager.Singleton.AddScore(flungScore, gameObject);

	}
	
	protected void BreakUp() {
		if(m_localFx) {
			m_localFx.SetActive(true);
		}
		
		Destroy(gameObject);
	}
	
	#endregion
}
