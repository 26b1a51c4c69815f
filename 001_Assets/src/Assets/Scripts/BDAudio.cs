using UnityEngine;

// One sound, played once; it removes itself when it has finished or is flagged for removal
[RequireComponent(typeof(AudioSource))]
public class BDAudio : MonoBehaviour
{
	bool m_bFlaggedForRemoval = false;

	public void Play(AudioClip clip, float fVolume)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = clip;
		source.volume = fVolume;
		source.Play();
	}

	public void SetLooping(bool bFlag)
	{
		GetComponent<AudioSource>().loop = bFlag;
	}

	public void SetFlaggedForRemoval(bool bFlag)
	{
		m_bFlaggedForRemoval = bFlag;
	}

	void Update()
	{
		if (m_bFlaggedForRemoval || !GetComponent<AudioSource>().isPlaying)
		{
			GetComponent<AudioSource>().Stop();
			Destroy(gameObject);
		}
	}
}
