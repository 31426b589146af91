/*
 * When its BaseObject is smashed, flings every vulnerable collider within radius and counts it in
 * the blown-up stats. It also pushes each one's rigidbody outward and shows a pre-spawned effect
 * at this position.
 */
using UnityEngine;

[RequireComponent(typeof(BaseObject))]
public class ExplodeOnSmashed : MonoBehaviour
{
  public float radius;
  public float force;
  public GameObject fx;
  private GameObject m_localFx;
  // Use this for initialization
  void Start()
  {
    // The radius is scaled by the x scale once, at Start; for example, radius 5 at scale 2 becomes
    // 10.
    radius *= transform.localScale.x;
    
    GetComponent<BaseObject>().OnSmashed += Explode;
    
    // The effect is created hidden up front and parented to the level rather than to this object,
    // then moved into place on each explosion.
    m_localFx = (GameObject)Instantiate(fx);
    m_localFx.SetActive (false);
    m_localFx.transform.parent = LevelManager.Singleton.transform;
  }
  
  void Explode()
  {
    var cols = Physics.OverlapSphere(transform.position, radius);
    
    foreach (var c in cols)
    {
      var vuln = (ITwisterVunerable)c.GetComponent(typeof(ITwisterVunerable));
      
      if (vuln != null)
      {
        vuln.Fling(null);
        
        //get some stats
        StatsManager.blownUpObjs[vuln.Type]++;
        
        //woosh!
        if (c.rigidbody)
          c.rigidbody.AddExplosionForce(force, transform.position, radius);
      }
    }
    
    if(m_localFx) {
	    m_localFx.transform.position = transform.position;
	    m_localFx.SetActive (true);
    }
  }
  
  void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.red;
    // In play, Start has already scaled the radius.
    Gizmos.DrawWireSphere(transform.position, Application.isPlaying ? radius : radius * transform.localScale.x);
  }
}
