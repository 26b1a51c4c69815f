using UnityEngine;

public class Intro : MonoBehaviour {

	float m_fTimer = 0.0f;
	float m_fFinishedTimer = 0.0f;
	public float ForcedWatchTime = 1.0f;
	public float FinishedWait = 2.0f;

	// Use this for initialization
	void Start () 
	{
		m_fTimer = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{

		// load next scene after timeout
		bool bLoadNextScene = false;
		bool bFinished = !animation.IsPlaying ("Take 001");
		if(bFinished == true)
		{
			m_fFinishedTimer += Time.deltaTime;
			if(m_fFinishedTimer >= FinishedWait)
				bLoadNextScene = true;
		}

		m_fTimer += Time.deltaTime;
		// Input can skip only after ForcedWatchTime. Without input, the map loads FinishedWait
		// seconds after the animation stops.
		if(bLoadNextScene || ((Input.GetMouseButton(0) || OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P01)) && m_fTimer >= ForcedWatchTime))
		{
			Application.LoadLevel ("3dmap");
		}
	}
}
