/*
 * Models a prop that is wrecked in place instead of destroyed: it starts as a kinematic trigger,
 * and a fling or smash scores, swaps in the replacement mesh and material, shows an effect child
 * and disables the component.
 */
using UnityEngine;

public class DestructableObject : MonoBehaviour, ISmashable, ITwisterVunerable {
	
	#region Public vars
	
	
	
    [SerializeField] private ObjectType objectType;
	public ObjectType Type
{
	get { return objectType; }
}
	
	public Mesh m_replacementMesh;
	public Material m_replacementMaterial;
	public GameObject m_destructFx;
	
	GameObject m_localFx;
	

	
    [SerializeField]
    protected float smashedForce = 25f;
	public float SmashedForce {
		get { return smashedForce; }
		set { smashedForce = value; }
	}
	
	
	
    [SerializeField]
    protected int smashedScore = 1000;
	public int SmashedScore {
		get { return smashedScore; }
		set { smashedScore = value; }
	}
	
	
    [SerializeField]
    protected int flungScore = 1000;
	public int FlungScore {
		get { return flungScore; }
		set { flungScore = value; }
	}
	
	public event System.Action OnFlung;
	public event System.Action OnSucked;
	public event System.Action OnSmashed;
	
	public bool isBeingSucked { get; set; }
	public bool isBeingFlung { get; set; }
#endregion
	
	#region Monobehaviour
	
	public virtual void Start() {
		if(!rigidbody) {
			gameObject.AddComponent<Rigidbody>();
		}
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		collider.isTrigger = true;
		
		if(m_destructFx) {
			// The effect is spawned at the object's position as its child, so Destruct can reveal
			// it later.
			m_localFx = (GameObject)Instantiate(m_destructFx, transform.position, Quaternion.identity);
			m_localFx.transform.parent = transform;
		}
		
	}
	
	
	#endregion
	
	#region Custom
	public virtual void Suck (Twister twister) {
		
	}
	
	public virtual void Fling(Twister twister) {
		if(!enabled) return;
		// Reports the fling to the stats as a smashed landing with a fixed speed value.
		StatsManager.ObjectLanded(this, 9999, true);
		GameManager.Singleton.AddScore(flungScore, gameObject);

		if(OnFlung != null) OnFlung();
		Destruct();
	}
	
	protected virtual void Destruct() {
		if(m_replacementMesh) {
			GetComponent<MeshFilter>().mesh = m_replacementMesh;
		}
		if(m_replacementMaterial) {
			renderer.material = m_replacementMaterial;
		}
		if(m_localFx) {
			m_localFx.SetActive(true);
		}
		
		// With the component disabled, later Fling calls return at the enabled check.
		enabled = false;
	}
	
	public virtual void Smash() {
		GameManager.Singleton.AddScore(SmashedScore, gameObject);
		Destruct();
		// The event fires after the wreck is shown, whereas BaseObject raises it before
		// destruction.
		if(OnSmashed != null) OnSmashed();
	}
	 
	#endregion
}
