/*
 * Runs a cow that walks with its own movement component until physics takes over. When it lands,
 * or when its rigidbody falls asleep, it squashes flat and springs back to walking. It also moos
 * at random intervals and scores a smash, with a bonus for a very high, long flight. Past the same
 * height it shows a space helmet.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cow : BaseObject {
	const int EDGE_OF_SPACE = 300;

	public GameObject spaceHelmet;
	
	public AudioClip[] mooSounds;

	public AudioClip painSound;
	public AudioClip landSound;

	CowMovement myMovement;

	protected override void HitGround(Collision col)
	{
		base.HitGround(col);

		audio.PlayOneShot(landSound, 2);

		Revive();
	}

	public override void Fling(Twister twister)
	{
		base.Fling(twister);
	}
	
	public override void Smash()
	{
		audio.PlayOneShot(painSound);

		// The bonus needs both tests: above 300 units high and more than 5 seconds in the air. For
		// example, a cow that reached 320 in 4 seconds scores only smashedScore.
		if(heightReached > EDGE_OF_SPACE && airTime > 5)
		{
			GameManager.Singleton.AddScore(5000, gameObject);
			
			GameManager.HUD.SpawnText("COWSTRANAUT!", transform.position + Vector3.up*8, Color.cyan, 2f);
		}
		else
		{
			GameManager.Singleton.AddScore(smashedScore, gameObject);
		}
	}

	protected void Revive()
	{
		myMovement.enabled = true;

		// The squash starts from a tenth of the height and faces a random direction, so revived
		// cows don't all line up.
		transform.localScale = new Vector3(1f, 0.1f, 1f);
		
		transform.rotation = Quaternion.AngleAxis(Random.value*360, Vector3.up);
		
		isPhysicsOn = false;
		
		// iTween calls ReviveFinished by name when the three-second elastic scale back to full
		// size ends, so that method must keep its name.
		iTween.ScaleTo(gameObject, iTween.Hash("time", 3, "scale", Vector3.one, "easeType", iTween.EaseType.easeOutElastic, "oncomplete", "ReviveFinished"));
	}

	public void ReviveFinished()
	{
	}

	public override void Start()
	{
		base.Start();
		
		rigidbody.mass = m_mass;
		
		myMovement = GetComponent<CowMovement>();

		StartCoroutine(Moo(0, 60));
	}

	IEnumerator Moo(float timeA, float timeB)
	{
		yield return new WaitForSeconds(Random.Range(timeA, timeB));

		// mooSounds needs at least one clip, because the int overload of Random.Range excludes its
		// upper bound and returns 0 for an empty array.
		audio.PlayOneShot(mooSounds[Random.Range(0, mooSounds.Length)]);

		// Each moo schedules the next one, 20 to 60 seconds later; only the first can come at
		// once.
		StartCoroutine(Moo(20, 60));
	}

	public override void Update()
	{
		audio.mute = AudioManager.isMuted;

		base.Update();

		if(isPhysicsOn)
		{
			if(rigidbody.IsSleeping())
			{
				Revive();
			}
		}

		if(heightReached > EDGE_OF_SPACE)
		{
			spaceHelmet.SetActive(true);
		}
	}

	public override void EnablePhysics()
	{
		myMovement.enabled = false;
		rigidbody.useGravity = true;
		isPhysicsOn = true;

		audio.PlayOneShot(painSound, 2);
	}
}
