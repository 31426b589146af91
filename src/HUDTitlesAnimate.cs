using UnityEngine; 
using System.Collections; 
/// <summary>
/// Each of the logo and button has two tweens. The title tweens drop them from 600 units above to
/// the center, and the play tweens send them back up.
/// </summary>
public class HUDTitlesAnimate : MonoBehaviour 
{
	public GameObject m_logo; 
	public GameObject m_button; 

	// The Tweens for titles 
	private TweenPosition m_logoTween;
	private TweenPosition m_buttonTween;
	
	// The tweens for the play game transition 
	private TweenPosition m_titlesTweenLogo;
	private TweenPosition m_titlesTweenButton;
	
	// Value for initial position and center position for both. 
	private Vector3 m_logoInitialPosition; 
	private Vector3 m_buttonInitialPosition; 
	private Vector3 m_logoCenterPosition; 
	private Vector3 m_buttonCenterPosition; 
	
	//The title tween stuff 
	public GameObject m_companyLogo; 
	public TweenColor m_loadScreenTween;
	
	//Initial setup 
	public void Awake() 
	{ 
		//Turning off all the stuff in title screen. 
		NGUITools.SetActive(m_logo,false); 
		NGUITools.SetActive(m_button, false); 
		NGUITools.SetActive(m_companyLogo, false); 
		// The button can't be pressed until the title animation finishes.
		m_button.collider.enabled = false; 
	} 
	
	public void Start() 
	{ 
		//Set the fade color 
		iTween.CameraFadeAdd(); 
		iTween.CameraFadeObject.transform.parent = transform; 
		
		//get the in game "in intial camera position" positions. 
		m_logoCenterPosition = m_logo.transform.localPosition;
		m_buttonCenterPosition = m_button.transform.localPosition; 
		
		//Calculate positions for the "off screen state" above the centers 
		m_logoInitialPosition = m_logo.transform.localPosition + (Vector3.up * 600); 
		m_buttonInitialPosition = m_button.transform.localPosition + (Vector3.up * 600); 

		// define the Tween for the titles 
		CreateTitleTween();
		
		// define the tween for the play game animation 
		CreatePlayTween();
	} 
	
	//Creating the tween for the initial title screen which has a callback to transform the game 
	//when its stopped 
	private void CreateTitleTween() 
	{ 		
		//Logo->Beginning and ending positions 
		m_titlesTweenLogo = m_logo.AddComponent<TweenPosition>(); 
		m_titlesTweenLogo.from = m_logoInitialPosition; 
		m_titlesTweenLogo.to = m_logoCenterPosition; 
		m_titlesTweenLogo.method = UITweener.Method.BounceIn; 
		m_titlesTweenLogo.duration = 0.9f; 
		// Placing the logo now keeps it off screen until the tween plays.
		m_logo.transform.localPosition = m_logoInitialPosition; 
		
		//turn off the tween unless Titles explicitly start it. 
		m_titlesTweenLogo.enabled = false; 
		
		//Button->Beginning and ending positions 
		m_titlesTweenButton = m_button.AddComponent<TweenPosition>(); 
		m_titlesTweenButton.from = m_buttonInitialPosition; 
		m_titlesTweenButton.to = m_buttonCenterPosition; 
		m_titlesTweenButton.method = UITweener.Method.BounceIn; 
		m_titlesTweenButton.duration = 1.1f; 
		m_titlesTweenButton.transform.localPosition = m_buttonInitialPosition; 
		
		//turn of the tween unless titles explicitly start it. 
		m_titlesTweenButton.enabled = false; 
		
		// define the FinishedTitleTween function to be called back when the titles are finished animating 
		m_titlesTweenButton.onFinished = this.FinishedTitleTween; 
	} 
	
	//Called back when the title tween has finished 
	private void FinishedTitleTween(UITweener tween) { 
		m_button.collider.enabled = true;
		
		// Turn off the white blind 
		m_loadScreenTween.gameObject.SetActive(false); 
		
		// Cleanup component 
		Destroy(m_titlesTweenLogo); 
		// Once these components are destroyed, Unity compares them equal to null, which the checks
		// in JumpToTitleEnd and DelayedTitles rely on.
		Destroy(m_titlesTweenButton); 
		
	} 
	
	//Tells the Titles to skip to its title screen state 
	public void JumpToTitleEnd() { 
		//////////////////////////////////////////////////////////// 
		// Turn on everything 
		if(this.gameObject.activeInHierarchy == false)
		{ 
			NGUITools.SetActive(gameObject, true); 
		}
		// A non-null title tween means the titles never finished, so the finish step runs here
		// instead.
		if(m_titlesTweenLogo != null) { 
			FinishedTitleTween(m_titlesTweenButton); 
		}
		m_button.collider.enabled = true; 
		
		// Cancels a pending DelayedTitles so the titles don't replay after the jump.
		StopAllCoroutines(); 

		// The logo and the button 
		NGUITools.SetActive(m_logo, true); 
		NGUITools.SetActive(m_button, true); 
		
		//Turn off the tweens 
		m_logoTween.enabled = false; 
		m_buttonTween.enabled = false; 

		//reset the tweens 
		m_logoTween.Reset(); 
		m_buttonTween.Reset(); 
		
		//Turn off the company logo 
		NGUITools.SetActive(m_companyLogo, false); 

		// show the menu HUD 
		GameManager.HUD.ShowMenuButton(); 
	} 
	
	//Tween for going from the titles to the full screen 
	public void CreatePlayTween() 
	{ 
		/////////////////////////////////////////////////////////////////////// 
		//Logo->Setup the "off screen" transition from 
		// Instantiate the object 
		m_logoTween = m_logo.AddComponent<TweenPosition>(); 
		
		// set beginning and ending position 
		m_logoTween.to = m_logoInitialPosition; 
		// The play tween reverses the title tween and moves from the center back up.
		m_logoTween.from = m_logoCenterPosition; 
		
		// Zero delay 
		m_logoTween.delay = 0; 
		
		//Set the animation type 
		m_logoTween.method = UITweener.Method.BackOut; 
		
		//Setup the duration 
		m_logoTween.duration = 0.5f; 
		
		//Turn off the tween unless Titles explicitly start it. 
		m_logoTween.enabled = false; 
		
		/////////////////////////////////////////////////////////////////// 
		//Button->Setup the "off screen" transition from center 
		//Instantiate the object 
		m_buttonTween = m_button.AddComponent<TweenPosition>() ; 
		
		//Set the beginning and ending positions 
		m_buttonTween.to = m_buttonInitialPosition; 
		m_buttonTween.from = m_buttonCenterPosition; 
		
		//Should have no delay 
		m_buttonTween.delay = 0; 
		
		//Method of animation should be back i believe 
		m_buttonTween.method = UITweener.Method.BackOut; 
		
		// Duration is slightly longer 
		m_buttonTween.duration = 0.7f; 
		
		//Turn off the tween unless Titles explicitly start ti. 
		m_buttonTween.enabled = false; 
	} 
	
	// Plays the game transition animation to the full screen state 
	public void PlayGame() 
	{ 
		StopAllCoroutines(); 
		// The 0.8s fade and the 0.8s PlayDelayed must stay equal so the game starts as the fade
		// completes.
		iTween.CameraFadeTo(iTween.Hash("time",0.8f, "amount", 1)); 
		GameManager.Singleton.PlayDelayed(0.8f); 
		m_logoTween.Play(true); 
		m_buttonTween.Play(true); 
		// Disabling the collider blocks a second press during the transition.
		m_button.collider.enabled = false; 
	} 
	
	// Tells the titles to start the titles transition 
	public void PlayTitles() { 
		// Turn on the logo and button 
		NGUITools.SetActive(m_logo, true);
		NGUITools.SetActive(m_button, true);
		
		// Start the title screen animation 
		StartCoroutine(DelayedTitles()); 
		
		// Start the load screen tween, playing it forward
		m_loadScreenTween.Play(true); 
	} 
	
	//Stops the title animation and hides the titles 
	public void StartGame() { 
		StopAllCoroutines(); 
		// Fades the camera back in over 0.4s, then hides the titles.
		iTween.CameraFadeTo(iTween.Hash("time",0.4f,"amount", 0)); 
		NGUITools.SetActive(gameObject, false); 
	} 
	
	// Fires up the intro animation after a delay when animation is expecting it. 
	private IEnumerator DelayedTitles() { 
		//wait a bit 
		yield return new WaitForSeconds(0.5f); 
		
		// Start cute company logo animation 
		NGUITools.SetActive(m_companyLogo, true); 
		
		//Wait for a while as it plays the sfx and whatnot; 
		yield return new WaitForSeconds(8f); 
		
		// start titles animation 
		if(m_titlesTweenLogo) { 
			m_titlesTweenLogo.Play(true); 
		} 
		
		if(m_titlesTweenButton) { 
			m_titlesTweenButton.Play(true); 
		} 
		
		// animate the title of the HUD in 
		GameManager.HUD.ShowMenuButton(); 
	} 
}
