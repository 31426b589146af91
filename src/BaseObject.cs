/*
 * Gives a twister-affected prop its life cycle: it sits as a kinematic trigger until sucked or
 * flung, then becomes a dynamic rigidbody. Fling marks it airborne and starts a coroutine that
 * tracks peak height and air time until a landing clears inAir. Collisions while airborne either
 * land it on terrain or smash the weaker of two smashable objects. Smash raises its event,
 * schedules destruction and drops pre-made dust and rubble onto the terrain below.
 */
using UnityEngine;
using System.Collections;

public class BaseObject : MonoBehaviour, ISmashable, ITwisterVunerable {
	
	#region Public vars
	
	public float m_angularDrag = 0.05f;
	
	
    [SerializeField] protected ObjectType objectType;
	public ObjectType Type
{
	get { return objectType; }
}
	
	public GameObject m_rubblePrefab;
	public GameObject m_dustPoof;
	
	public float m_mass;
	public float m_drag; 

	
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
	public event System.Action OnEnabledPhysics;
	
	public bool isBeingSucked { get; set; }
	public bool isBeingFlung { get; set; }
#endregion
	
	#region Protected vars
	
	protected float heightReached = 0f;
	protected int reboundTimes = 0;
	protected bool inAir = false;
	protected float airTime = 0f;
	protected bool isPhysicsOn = false;
	
	#endregion
	
	#region Private vars
	
	GameObject m_rubble;
	GameObject m_dust;
	
	#endregion
	
	#region Monobehaviour
	
	public virtual void Start() {
		GameManager.Singleton.baseObjs++;
		
		// Move to heavier layer, which isn't pushed around by other objects
		if(m_mass > 5) {
			gameObject.layer = LayerMask.NameToLayer("CollisionHeavy");
		}
		
		if(m_rubblePrefab) {
			// The prefab is deactivated first so the copy starts hidden, and it is parented under
			// the level manager so it is not destroyed along with this object.
			m_rubblePrefab.SetActive(false);
			m_rubble = (GameObject)Instantiate(m_rubblePrefab);
			m_rubble.transform.parent = LevelManager.Singleton.transform;
		}
		
		if(m_dustPoof) {
			m_dustPoof.SetActive(false);
			m_dust = (GameObject)Instantiate(m_dustPoof);
			m_dust.transform.parent = LevelManager.Singleton.transform;
		}
		
		if(!rigidbody) {
			gameObject.AddComponent<Rigidbody>();
		}
		
		rigidbody.mass = m_mass;
		rigidbody.drag = m_drag;
		rigidbody.angularDrag = m_angularDrag;
		
		// Stays kinematic with a trigger collider until EnablePhysics reverses these settings.
		rigidbody.useGravity = false;
		rigidbody.isKinematic = true;
		collider.isTrigger = true;
	}

	/// <summary>
	/// Determines if it needs to smash or land
	/// </summary>
	protected virtual void OnCollisionEnter(Collision col) {
		if(inAir) {
			Vector3 relativeVelocity = col.relativeVelocity;
			
			// arbitrary constant to compare values
			if(relativeVelocity.sqrMagnitude > 25) { 
				if(col.contacts[0].otherCollider.gameObject.layer == LayerMask.NameToLayer("Terrain")) {
					HitGround(col);
				} else {
					// For objects smashing into each other
					ITwisterVunerable obj = (ITwisterVunerable)col.gameObject.GetComponent(typeof(ITwisterVunerable));
					if(obj != null && obj is ISmashable) {
						ISmashable smashableObj = obj as ISmashable;
						
						// Chooses this object only if its SmashedForce is lower, otherwise the
						// other one (ties go to the other). E.g. this 25, other 40: this is chosen
						// and smashes at speed 30, since 900 > 625.
						ISmashable applicableObject = (smashedForce < smashableObj.SmashedForce)? this : smashableObj;
						
						if(col.relativeVelocity.sqrMagnitude > applicableObject.SmashedForce * applicableObject.SmashedForce) {
							applicableObject.Smash();	
						}
					}
					
				}
			}
		}
	}
	
	protected virtual void HitGround(Collision col) {
		// Squared comparison: with smashedForce 25 the threshold is 625, so landing at speed 26
		// (676) smashes.
		bool didSmash = col.relativeVelocity.sqrMagnitude > smashedForce * smashedForce;
		
		if(didSmash) {
			Smash();
		}
		
		// Clearing inAir ends the CheckHeight loop, which then reports the peak height.
		inAir = false;
		StatsManager.RecordAirTime(this, airTime);
		StatsManager.ObjectLanded(this, col.relativeVelocity.sqrMagnitude, didSmash);
	}
	
	IEnumerator CheckHeight() {
		// Runs once per frame while airborne; heightReached is not reset between flings, so it
		// keeps the highest y seen.
		while(inAir) {
			
			if(heightReached < transform.position.y) {
				heightReached = transform.position.y;
			}
			
			airTime += Time.deltaTime;
			yield return null;
		}
		
		StatsManager.ObjectReachedHeight(this, heightReached);
	}
	
	#endregion
	
	#region Custom
	
	public virtual void Smash() {
		if(OnSmashed != null) OnSmashed();
		
		// Unity defers Destroy to the end of the frame, so transform and the fields below stay
		// usable in this call.
		Destroy(gameObject);
		RaycastHit scoreHitInfo;
		// Casts down from 100 units above, hitting only the Terrain layer, to place the dust and
		// rubble.
		Physics.Raycast( transform.position + (Vector3.up * 100), Vector3.down, out scoreHitInfo, 3000, 1 << LayerMask.NameToLayer("Terrain"));
		
		GameManager.Singleton.AddScore(smashedScore, gameObject);
		
		if(m_dustPoof) {
			m_dust.transform.position = scoreHitInfo.point;
			m_dust.SetActive(true);
		}
		
		if(m_rubblePrefab) {
			m_rubble.transform.position = scoreHitInfo.point;
			m_rubble.transform.rotation = Quaternion.Euler(new Vector3(0, Random.Range(0.0f, 360.0f), 0));
			m_rubble.SetActive(true);
		}

		}
	
	public virtual void Fling(Twister twister) {
		if(!enabled) return;
		// The first fling switches physics on; scoring and air tracking happen only while not
		// airborne, and a missing twister uses multiplier 1.
		if(!isPhysicsOn)
			EnablePhysics();
		if(!inAir && isPhysicsOn) {
			GameManager.Singleton.AddScore(Mathf.FloorToInt(flungScore * (twister? twister.m_scoreMultiplier:1)), gameObject);

			if(OnFlung != null) OnFlung();
			StatsManager.ObjectFlung(this);
			
			inAir = true;
			airTime = 0;
			StartCoroutine(CheckHeight());
			// Post-increment, so the first fling reports 0 rebounds.
			StatsManager.ObjectRebound(this, reboundTimes++);
		}
	}
	
	public virtual void Update() {
		// isBeingFlung can only set inAir to true here; HitGround clears it.
		if(!inAir) {
			inAir = isBeingFlung;
		}
	}
	
	public virtual void Suck(Twister twister) {
		if(!enabled) return;
		if(OnSucked != null) OnSucked();
		
		// Scores only on the suck that first enables physics; later sucks just raise the event.
		if(!isPhysicsOn) {
			EnablePhysics();
			GameManager.Singleton.AddScore(Mathf.FloorToInt(flungScore * twister.m_scoreMultiplier), gameObject);
		}
	}	
	public virtual void EnablePhysics() {
		if(OnEnabledPhysics != null) OnEnabledPhysics();
		
		if(!rigidbody) {
			gameObject.AddComponent<Rigidbody>();
		}
		
		rigidbody.mass = m_mass;
		rigidbody.drag = m_drag;
		rigidbody.angularDrag = m_angularDrag;
		
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;

		collider.isTrigger = false;
		isPhysicsOn = true;
	}
	
	void OnDestroy() {
	}	
	#endregion
}
