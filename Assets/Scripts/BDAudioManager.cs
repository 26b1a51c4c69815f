/*
 * Plays music and sounds from an object that is made on first use of Instance and kept across
 * scene loads. Its own AudioSource is the single music channel. Each PlaySound builds a new object
 * whose BDAudio plays the clip and destroys itself once the clip stops. PlaySound returns that
 * BDAudio so a caller can loop it or flag it for removal.
 */
using UnityEngine;

public class BDAudioManager : MonoBehaviour
{
	private static BDAudioManager instance = null;

	public static BDAudioManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject tempAudio = new GameObject("BDAudioManager");
				instance = tempAudio.AddComponent<BDAudioManager>();
			}
			return instance;
		}
	}

	AudioSource m_Music;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		m_Music = gameObject.AddComponent<AudioSource>();
	}

	// one music channel: asked for the clip it is already playing, it carries on
	public void PlayMusic(AudioClip clip, bool bLoop)
	{
		if (m_Music.clip == clip && m_Music.isPlaying)
		{
			return;
		}

		m_Music.clip = clip;
		m_Music.loop = bLoop;
		m_Music.Play();
	}

	public BDAudio PlaySound(AudioClip clip)
	{
		return PlaySound(clip, 1.0f);
	}

	public BDAudio PlaySound(AudioClip clip, float fVolume)
	{
		GameObject soundObject = new GameObject("BDAudio");
		BDAudio sound = soundObject.AddComponent<BDAudio>();
		sound.Play(clip, fVolume);
		return sound;
	}
}
