/*
 * Splash screen that stays hidden for BlackDelay seconds, then shows for up to Delay seconds
 * before loading the intro scene; once visible, a tap or pad O skips the wait.
 */
using UnityEngine;

public class Splash : MonoBehaviour {
	
	public float Delay = 5;
	public float BlackDelay = 1.5f;
	float m_fTick;
	
	// Use this for initialization
	void Start () {
		GameManager.Instance.Init();
	}
	
	// Update is called once per frame
	void Update () {
		BlackDelay -= Time.deltaTime;
			
		if(BlackDelay > 0)
		{
			renderer.enabled = false;
			return;
		}
		renderer.enabled = true;
		
		m_fTick += Time.deltaTime;
		
		if(m_fTick >= Delay || Input.GetMouseButtonDown(0) || OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P01))
		{
			Debug.Log ("BOOM");
			GameManager.Instance.ShowSplash(true);
			Application.LoadLevel("intro");
		}
	}
}
