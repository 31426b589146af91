/*
 * Runs a staged chain reaction around a set of reactors. A stage advances when every vulnerable
 * object in it has been flung; the HUD then shows that stage's text, each reactor's meltdown rate
 * is set, and the next stage's objects get emission on. Flinging an object from a stage other than
 * the current one, or flinging or smashing a reactor, ends the chain through StageEnd, which sets
 * currentStage to -1 so later events are ignored. Finishing the last stage starts NukeThisPlace
 * instead. That coroutine smashes the reactors, shakes the camera, shows the explosion and flings
 * every vulnerable behaviour collected in Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ChainReaction : MonoBehaviour
{
  public string avertedText = "CRISIS AVERTED";
  public Stage[] stages;
  public Reactor[] reactors;
  /// <summary>
  /// Index of the stage whose objects must be flung next; -1 once the chain has ended or reached
  /// its last stage, which makes StageEnd and Stage.CheckStage return early.
  /// </summary>
  public int currentStage = 0;
  /// <summary>
  /// Average of the reactor positions, computed in Start; used for HUD text, the explosion position
  /// and the blast origin.
  /// </summary>
  private Vector3 pos = Vector3.zero;
  public GameObject explosion;
  private GameObject m_explosion;
  private ITwisterVunerable[] m_objs;
  
  void CheckStage(int num)
  {
    GameManager.HUD.SpawnText(stages[num].text, pos, Color.red, 4.0f);
    foreach (var r in reactors)
      r.ChangeMeltDownRate(stages[num].meltdownRate);
    
    // Example: with three stages, completing stage 0 or 1 advances to the next one; completing
    // stage 2 starts the nuke.
    if (currentStage < stages.Length - 1)
    {
    	// go to next stage
      currentStage++;
    }
    else {
    	// last stage activate that nuketh effect!
    	currentStage = -1;
      StartCoroutine(NukeThisPlace());
      return;
    }
    
    foreach (GameObject r in stages[currentStage].objects)
      r.renderer.material.shaderKeywords = GraphicsUtility.KEYWORDS_EMISSION_ON;
  }
  
  void Start()
  {
    int i = 0;
    
    foreach (Stage s in stages)
    {
      // Stage indices follow array order, so stage i only counts flings while currentStage equals
      // i.
      s.Init(i++);
    }
    
    foreach (var r in reactors)
    {
      r.OnFlung += StageEnd;
      r.OnSmashed += StageEnd;
    }
    
    foreach (var reactor in reactors)
      pos += reactor.transform.position;
    pos /= reactors.Count();
    
    // The template is deactivated before cloning so the instance starts hidden until NukeThisPlace
    // activates it.
    explosion.SetActive(false);
    
    m_explosion = (GameObject)Instantiate(explosion, pos, Quaternion.identity);
    m_explosion.transform.parent = LevelManager.Singleton.transform;
    
    var objs = FindObjectsOfType(typeof(Behaviour));
    
    // Collects the Behaviours found at Start that implement ITwisterVunerable; objects created
    // later are not part of the nuke.
    m_objs = objs.Where(a => a.GetType().GetInterfaces().Any(k => k == typeof(ITwisterVunerable))).Select(a => (ITwisterVunerable)a).ToArray();
  }
  
  void StageEnd()
  {
    if (currentStage < 0)
      return;
      
    // The averted message only appears once at least stage 0 has been completed.
    if (currentStage > 0)
    {
      GameManager.HUD.SpawnText(avertedText, pos, Color.white, 4.0f);
      foreach (var r in reactors)
        r.ChangeMeltDownRate(0);
    }
    currentStage = -1;
    
    CleanUp();
  }
  
  void CleanUp()
  {
    // cleanup
    foreach (Stage s in stages)
      s.Clean();
    
    foreach (var r in reactors)
      r.OnFlung -= StageEnd;
  }
  
  IEnumerator NukeThisPlace() {
  
  	CleanUp();
  	yield return new WaitForSeconds(2.0f);
  	
  	//blast it with everything
  	foreach (var r in reactors)
  	{
  		r.ChangeMeltDownRate(0);
  		// currentStage is already -1 here, so any StageEnd raised by these reactors returns early.
  		r.Smash();
  	}
  	
  	iTween.ShakePosition(Camera.main.gameObject, Vector3.one * 10, 3);
  	
  	m_explosion.SetActive(true);
  	
  	yield return new WaitForSeconds (0.5f);
  	
  	foreach (var obj in m_objs)
  	{
  		// The cast to Component uses Unity's overloaded equality, which also catches objects
  		// destroyed since Start.
  		if(obj == null || (Component)obj == null)
  			continue;
  		
  		//achievement!
  		StatsManager.meltedDownObjs[obj.Type]++;
  		obj.Fling(null);
  		
  		// it could be a car!
  		if(obj is BaseObject)
  		{
	  		BaseObject baseObj = obj as BaseObject;
	  		if(baseObj != null) {
		  		baseObj.rigidbody.AddExplosionForce(1000, pos, 1000);
	  		}
  		}
  		
  		// Flings one object per frame, spreading the work across frames.
  		yield return new WaitForEndOfFrame();
  	}
  }
  
  [Serializable]
  public class Stage
  {
    public string text;
    public GameObject[] objects;
    [HideInInspector]
    public Dictionary<ITwisterVunerable, Action> comps;
    private int num;
    private int objCounter;
    private ChainReaction chainer;
    
    public int meltdownRate;
    
    private void CheckStage(ITwisterVunerable obj)
    {
      // Unsubscribing first means each object is counted at most once, even if it is flung again.
      obj.OnFlung -= comps[obj];
      
      // skipped because there is only one stage left
      if (chainer.currentStage == -1)
        return;
        
      // if you destroy a future stage the chain reaction has failed
      if (chainer.currentStage != num)
      {
        chainer.StageEnd();
        return;
      }
      
      objCounter++;
      
      // Example: a stage with three vulnerable objects reports to the owner on the third fling;
      // objects without an ITwisterVunerable are not counted.
      if (objCounter >= comps.Count)
        chainer.CheckStage(num);
    }
    
    public void Init(int i)
    {
      // Uses the first ChainReaction found in the scene as the owner.
      chainer = (ChainReaction)FindObjectOfType(typeof(ChainReaction));
      num = i;
      comps = new Dictionary<ITwisterVunerable, Action>();
      foreach (var obj in objects)
      {
        ITwisterVunerable comp = (ITwisterVunerable)obj.GetComponent(typeof(ITwisterVunerable));
        
        if (comp != null)
        {
          // The lambda captures comp, so each object's handler reports that object.
          Action action = () => 
          {
            CheckStage(comp);
          };
          
          //keeps a local ref of the action
          comps.Add(comp, action);
          comp.OnFlung += action;
        }
      }
    }
    
    public void Clean()
    {
    }
  }

}
