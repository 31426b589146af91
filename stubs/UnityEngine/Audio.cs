// Stand-in for Unity's audio and legacy animation (AudioClip, AudioSource, AudioListener, Animation, AnimationState):
// plain, nothing is heard or animated; the play state is kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = lengthSamples / (float)frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute;
		double m_until;

		// True for the clip's length after Play or PlayOneShot.
		public bool isPlaying => Time.now < m_until;

		public void Play()
		{
			if (clip != null) m_until = Time.now + clip.length;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null && Time.now + clip.length > m_until) m_until = Time.now + clip.length;
		}

		public void Stop() => m_until = 0;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Behaviour
	{
		[System.NonSerialized] readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		string m_playing;

		public AnimationState this[string name]
		{
			get
			{
				if (!m_states.TryGetValue(name, out AnimationState s)) m_states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool IsPlaying(string name) => m_playing == name;

		/// <summary>
		/// This stub always returns true and records any name, even one without a clip, unlike
		/// Unity, which returns false for a missing animation; CrossFade here switches at once
		/// without fading.
		/// </summary>
		public bool Play(string animation)
		{
			m_playing = animation;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f) => Play(animation);

	}
}
