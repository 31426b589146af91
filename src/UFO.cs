/*
 * Drives a UFO invasion. The first UFO flies in over six seconds, becomes flingable, and ten
 * seconds later spawns more UFOs until the shared static count exceeds MAX_UFOS. Each UFO then
 * loops: it moves to a random point in bounds at a height stacked by num, fires five random laser
 * shots that fling and disintegrate vulnerable objects, then moves again. After more than four
 * moves it flies off. Flinging or smashing a UFO disables it and lowers the shared count, and its
 * spin and volume follow how far it moves per physics step.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BaseObject))]
public class UFO : MonoBehaviour {
  /// <summary>
  /// Spawning stops once the shared count passes this value; the first UFO plus four spawned ones
  /// make five.
  /// </summary>
  private const int MAX_UFOS = 4;
  
  public GameObject laser;
  public GameObject laserHit;
  public AudioClip laserSound;
  public AudioClip startSound;
  public Material disintergrateMat;
  public GameObject myPrefab;
  public int num { get; set; }
  public Rect bounds;
  private int moveCounts = 0;
  private Vector3 previousPos;
  private float vel;
  public float timeToTake = 1.0f;

  /// <summary>
  /// Shared by every UFO: counts live UFOs and decides which instance performs the entry and spawns
  /// the invasion.
  /// </summary>
  private static int m_UFOcount = 0;
  private void OnDisable()
  {
  	audio.Stop();
  	iTween.Stop(gameObject);
  	StopAllCoroutines();
  }
  
  private void OnDestroy()
  {
    // Destroying any UFO resets the shared count to zero.
    m_UFOcount = 0;
  }
  
  private void CheckOnFling()
  {
    m_UFOcount--;
    
    // Disabling triggers OnDisable, which stops audio, tweens and coroutines, so a flung UFO stops
    // firing.
    enabled = false;
    
    if (m_UFOcount >= 1)
      return;
    
    //check achievement
    foreach (var uo in StatsManager.disintergratedObjs)
    {
      if (uo.Value > 0)
        return;
    }
  }

  IEnumerator Start() {
    audio.PlayOneShot(startSound, 100);
    renderer.material.shaderKeywords = GraphicsUtility.KEYWORDS_EMISSION_ON;
    
    //first UFO entry!
    if (m_UFOcount < 1)
    {
      // Entry flight uses an exponential ease-in over six seconds, matched by the wait below.
      iTween.MoveTo(gameObject, iTween.Hash("time", 6, "position", new Vector3(120, 70, -7), 
      "easeType", iTween.EaseType.easeInExpo));
      yield return new WaitForSeconds(6.0f);
    }
    
    var baseObj = GetComponent<BaseObject>();
    baseObj.enabled = true;
    baseObj.OnFlung += CheckOnFling;
    baseObj.OnSmashed += CheckOnFling;
    
    collider.enabled = true;
    
    if(m_UFOcount < 1)
    {
      yield return new WaitForSeconds(10.0f);
      GameManager.HUD.BonusText("INVASION!", Color.cyan);
      
      m_UFOcount++; 
      SpawnInvasion();
    }
    
    // Height stacks by num, so num 2 flies at 22 + 16 = 38; the bounds' x and y map to world x and
    // z. On arrival, iTween calls FireRandomInCone by name, which starts the fire-and-move loop.
    iTween.MoveTo(gameObject, 
    	iTween.Hash("time", 4, "position", 
    		new Vector3(UnityEngine.Random.Range(bounds.xMin, bounds.xMax), 
    			22 + (8 * num), 
    			UnityEngine.Random.Range(bounds.yMin, bounds.yMax)),
    			    "oncomplete", "FireRandomInCone"));
    
    laser.transform.localScale = Vector3.zero;
  }

  void SpawnInvasion()  {
	int myNum = 0;
    
    // Example: entering with a count of 1, the loop spawns four UFOs numbered 0 to 3 and leaves
    // the count at 5. Their own Start then sees a count of at least 1 and skips both the entry and
    // the spawning.
    while(m_UFOcount <= MAX_UFOS){
    	GameObject ufo = (GameObject)Instantiate(myPrefab, 
                                         new Vector3(100, 70, -100), Quaternion.identity);
    	UFO ufoComp = ufo.GetComponent<UFO>();
		ufoComp.myPrefab = myPrefab;
		ufoComp.num = myNum;
		m_UFOcount++;
      ++myNum;
    }

  }
  
  void Move() {
    moveCounts++;
    // Moves 1 to 4 go to new random points and fire again. The fifth flies off 100 units in x and
    // -100 in z with no oncomplete, ending the loop, so each UFO fires five bursts.
    if (moveCounts > 4)
    {
	    iTween.MoveTo(gameObject, iTween.Hash("time", 4, "position", 
                                          new Vector3(transform.position.x + 
                                          100, 70, transform.position.z - 100), 
	    															"easeType", iTween.EaseType.easeInExpo));
    }
    else {
      iTween.MoveTo(gameObject, iTween.Hash("time", 2, "position", 
                                        new Vector3(UnityEngine.Random.Range(bounds.xMin, bounds.xMax), 
                                        22 + (8 * num), 
                                        UnityEngine.Random.Range(bounds.yMin, bounds.yMax)),
                  "easeType", iTween.EaseType.easeInOutCubic,
                  "oncomplete", "FireRandomInCone"));      	
    }
  }

  void FireRandomInCone() {
    StartCoroutine(FireRandom());
  }

  IEnumerator FireRandom() {
    for (int i = 0; i < 5; i++)
    {
      // Each shot aims mostly downward: x and z offsets within radius 10 against a y of -40, which
      // keeps it within about 14 degrees of vertical.
      Vector2 randDir = UnityEngine.Random.insideUnitCircle * 10;
      Vector3 randShootDir = new Vector3(randDir.x, -40, randDir.y);

      RaycastHit hit;
      if (Physics.Raycast(transform.position, randShootDir, out hit, 1000))
      {
        ITwisterVunerable itv = (ITwisterVunerable)hit.collider.GetComponent(typeof(ITwisterVunerable));

        if (itv != null)
        {
          // Other UFOs are skipped; the continue also skips this shot's laser visuals and delays.
          if (hit.collider.GetComponent<UFO>())
            continue;
            
          itv.Fling(null);
          StatsManager.disintergratedObjs[itv.Type]++;
          
          // The cast relies on itv having come from GetComponent, which returns a Component.
          var c = (Component) itv;
          
          var dis = c.gameObject.AddComponent<Disintergrate>();
          dis.disintergrateMat = disintergrateMat;
          dis.timeToTake = timeToTake;
        }
        laserHit.transform.position = hit.point;
      }


      // The laser's up axis points back from the shot toward the UFO.
      laser.transform.up = -randShootDir;
      
      audio.PlayOneShot(laserSound, 100);

      iTween.ScaleTo(laser, Vector3.one, 0.2f);
      yield return new WaitForSeconds(0.1f);
      laserHit.SetActive(true);
      iTween.ColorFrom(laserHit, Color.clear, 0.1f);
      yield return new WaitForSeconds(0.2f);
      laserHit.SetActive(false);
      iTween.ScaleTo(laser, Vector3.zero, 0.2f);
      // Each shot takes 0.5 seconds, so a burst of five lasts about 2.5 seconds before Move.
      yield return new WaitForSeconds(0.2f);
    }

    Move();
  }
  
  void FixedUpdate()
  {
    // vel is the squared distance moved in one physics step, not a speed per second.
    vel = Mathf.Abs(Vector3.SqrMagnitude(transform.position - previousPos));
    
    previousPos = transform.position;
  }

  void Update() {
    // Volume is 0.1 plus vel/10, and spin is at least 5 degrees per second; for example, vel 0.02
    // gives volume 0.102 and 14 degrees per second.
    audio.volume = 0.1f + vel/10;
    
    transform.Rotate(Vector3.up, Time.deltaTime * Mathf.Max(5, 700 * vel));
  }
  
  void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.red;
    
    // Draws bounds flat at y 0, with the rect's y mapped to world z as in the move targets.
    Gizmos.DrawWireCube(new Vector3(bounds.center.x, 0, bounds.center.y), new Vector3(bounds.width, 0, bounds.height));
  }
}
