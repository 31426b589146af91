/*
 * Base for scoring triggers. FireTrigger adds score, a global multiplier, floating text and a
 * global effect, each only when its field differs from its default, so an unconfigured trigger
 * does nothing.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
  public string text;
  public int score;
  public string m_gameCenterAchievementId;
  public EffectType effect = EffectType.None;
  
  public double m_gameCenterAwardProgress;
  public float multiplier = 1.0f;
  
  public void FireTrigger(Collider triggerByObj)
  {
  	if(score > 0)
	    GameManager.Singleton.AddScore(score, triggerByObj.gameObject);
	   
    if (multiplier != 1.0f) 
    	GameManager.Singleton.AddGlobalMultiplier(multiplier);
	    
    if(!string.IsNullOrEmpty(text))
	    GameManager.HUD.SpawnText(text, triggerByObj.transform.position + Vector3.up * 8, Color.cyan, 3.0f);
	    
    if(effect != EffectType.None)
      EffectManager.Singleton.EnableEffect(effect);
  }
}
