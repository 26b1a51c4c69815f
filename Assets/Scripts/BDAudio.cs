using UnityEngine;

// One sound, played once; it removes itself when it has finished or is flagged for removal
[RequireComponent(typeof(AudioSource))]
public class BDAudio : MonoBehaviour
{
	bool m_bFlaggedForRemoval = false;
	AudioSource m_Source;

	void Awake()
	{
		m_Source = GetComponent<AudioSource>();
	}

	public void Play(AudioClip clip, float fVolume)
	{
		m_Source.clip = clip;
		m_Source.volume = fVolume;
		m_Source.Play();
	}

	public void SetLooping(bool bFlag)
	{
		m_Source.loop = bFlag;
	}

	public void SetFlaggedForRemoval(bool bFlag)
	{
		m_bFlaggedForRemoval = bFlag;
	}

	void Update()
	{
		// A source that never started, such as one with a null clip, is not playing and is
		// destroyed on the first Update. A looping sound only goes when it is flagged.
		if (m_bFlaggedForRemoval || !m_Source.isPlaying)
		{
			m_Source.Stop();
			Destroy(gameObject);
		}
	}
}
