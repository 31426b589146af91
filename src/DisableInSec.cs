/*
 * Deactivates its GameObject secs seconds after each enable, through the Start coroutine that
 * OnEnable restarts.
 */
using UnityEngine;
using System.Collections;

public class DisableInSec : MonoBehaviour {
  public float secs;

  IEnumerator Start () {

    yield return new WaitForSeconds(secs);
    
    gameObject.SetActive(false);
  }
  
  void OnEnable(){
  
  	StartCoroutine(Start());
  }
}
