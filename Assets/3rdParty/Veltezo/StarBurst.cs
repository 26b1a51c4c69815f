/*
 * Star-reveal effect, hidden on Awake. Enable sets a delay and a star index, and Update then
 * counts real time until the delay passes. Play sounds the matching star cue, shows the earned
 * star and this burst sprite, and starts its animation; the object destroys itself when the
 * animation finishes.
 */
using UnityEngine;

public class StarBurst : MonoBehaviour {
	
	public float m_fTick;	
	public float m_fTimer;
	public bool Enabled;
	public bool Playing;
	public int iStar;
	
	public Transform originalStar;
	
	float m_fPreviousTimeSinceStart;
	
	// Use this for initialization
	void Awake() {
		m_fPreviousTimeSinceStart = Time.realtimeSinceStartup;
		transform.renderer.enabled = false;
		Enabled = false;
		Playing = false;
	}
	
	void Start () {
		m_fTick = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(Enabled)
		{
			if(Playing)
			{
				if(GetComponent<Sprite>().AnimationFinished())
				{
					Destroy(gameObject);
				}
			}
			else
			{
				// Real time keeps the countdown running while paused. m_fPreviousTimeSinceStart is
				// set in Awake and refreshed only here, so the first enabled frame adds all real
				// time since Awake.
				m_fTick += Time.realtimeSinceStartup - m_fPreviousTimeSinceStart;
				m_fPreviousTimeSinceStart = Time.realtimeSinceStartup;
				if(m_fTick >= m_fTimer)
				{
					Play();
				}
			}
		}		
	}
	
	public void Enable(float fTimer, int iStarNumber)
	{
		iStar = iStarNumber;
		Enabled = true;
		m_fTimer = fTimer;
	}
	
	public void Play()
	{
		switch(iStar)
		{
			case 0 :
			{
				BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/star1") );
				break;
			}
			case 1 :
			{
				BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/star2") );
				break;
			}
			case 2 :
			{
				BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/star3") );
				break;
			}
		}
		
		originalStar.renderer.enabled = true;
		transform.renderer.enabled = true;
		Playing = true;
		GetComponent<Sprite>().PlayAnimation(0,15,0.033f);
	}
}
