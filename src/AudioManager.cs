/*
 * Plays music and sound cues through four AudioSource components that Start adds to this object,
 * one per inspector clip, so the Play and Stop methods need Start to have run first. Mute state is
 * static: Mute pushes it into NGUI's sound volume and saves it to PlayerPrefs under "mute".
 * FadeVolume sets a static target that Update eases AudioListener.volume toward. Update also plays
 * the payoff clip once shouldPlayPayoff is set and the score and payoff sources are silent.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
	public AudioClip score;
    public AudioClip siren;
    public AudioClip payoff;
    public AudioClip morning;

    private AudioSource audioScore;
    private AudioSource audioSiren;
    private AudioSource   audioPayoff;
    private AudioSource     audioMorning;

    private bool shouldPlayPayoff = false;

    //mute state for audio manager
    private static bool m_muted = false;
    public float volume { get { return isMuted ? 0f : 1f; } }
    public static bool isMuted { get { return m_muted; } }

    /// <summary>
    /// Static so FadeVolume works without an instance; fadeTimer counts down from fadeToTime, and a
    /// fade runs only while it is positive.
    /// </summary>
    private static float fadeTo = 0f, fadeToTime = 0f, fadeTimer = 0f;
    
    void Start()
	{
        //reset NGUI sound volume
		NGUITools.soundVolume = 1f;
        audioScore = gameObject.AddComponent<AudioSource>();
        audioSiren = gameObject.AddComponent<AudioSource>();
        audioPayoff = gameObject.AddComponent<AudioSource>();
        audioMorning = gameObject.AddComponent<AudioSource>();

        audioScore.clip = score;
        audioSiren.clip = siren;
        audioPayoff.clip = payoff;
        audioMorning.clip = morning;
    }

    //toggles audio on and off
    public static void Mute(bool state)
    {
        NGUITools.soundVolume = state ? 0 : 1;
        PlayerPrefs.SetInt("mute", state ? 1 : 0);
        m_muted = state;
        PlayerPrefs.Save();
    }
    
    public void PlayMorningSong()
    {
        audioMorning.Play();
    }
    
    public void StopMorningSong()
    {
        audioMorning.Stop();
    }
    
    public void PlaySiren()
    {
        audioSiren.Play();
    }
    
    public void PlayChing(float volume = 1f)
    {
        // Pitch is 0.9 or 1 with even odds; PlayOneShot lets repeated chings overlap on the one
        // source.
        audioScore.pitch = Random.value > 0.5f ? 0.9f : 1f;
        audioScore.PlayOneShot(score, volume);
    }

    //fade volume fom one value to the next
    public static void FadeVolume(float to, float time)
    {
        fadeTo = to;
        fadeToTime = time;
        fadeTimer = time;
    }

    void Update()
    {
        // The flag is cleared before playing so the payoff clip starts once, not every frame.
        if (shouldPlayPayoff && !audioScore.isPlaying && !audioPayoff.isPlaying)
        {
            shouldPlayPayoff = false;
            audioPayoff.Play();
        }

        if (fadeTimer > 0)
        {
            fadeTimer -= Time.deltaTime;
            // r climbs toward 1 as the timer runs out, e.g. time 2s, 0.5s elapsed gives r = 0.25;
            // Lerp clamps r above 1 on the last frame to land exactly on fadeTo, and a time of
            // zero never enters this block.
            float r = 1 - fadeTimer / fadeToTime;
            AudioListener.volume = Mathf.Lerp(AudioListener.volume, fadeTo, r);
        }
    }
}
