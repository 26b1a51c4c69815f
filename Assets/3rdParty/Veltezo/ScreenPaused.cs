/*
 * Pause overlay driven by ScreenBase's state machine. Showing it pauses the game, moves its sprite
 * on screen and starts a looping header pulse; hiding it moves it off screen and unpauses. While
 * active it reads the three buttons or pad buttons O, U and A and records the chosen button. It
 * acts only after that button's click animation ends, then resumes gameplay, reloads the level or
 * opens the map.
 */
using UnityEngine;

public class ScreenPaused : ScreenBase {
	
	public UIButton buttonResume;
	public UIButton buttonRestart;
	public UIButton buttonMap;
	
	public GameObject header;
	
	/// <summary>
	/// Captured in Start so that each showing pulses from the same base scale, which means Start
	/// must run before the first EnterStateShowing.
	/// </summary>
	Vector3 headerStartScale;
	public Vector3 OffscrenPosition = new Vector3( 5000, 0, 0);
	public Vector3 OnscreenPosition = new Vector3( 0, 0, 0);
	
	// Use this for initialization
	void Start () {
		
		headerStartScale = header.transform.localScale;
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
		
	}
	
	public override void EnterStateHidden()
	{
		transform.position = OffscrenPosition;
		
		GameManager.Instance.SetPaused(false);
	}
	
	public override void EnterStateShowing()
	{		
		GameManager.Instance.SetPaused(true);
		
		GetComponent<Sprite>().position = OnscreenPosition;
		// Restoring the base scale first stops the 10% target from compounding over repeated
		// pauses.
		header.transform.localScale = headerStartScale;	
		
		Vector3 scale = header.transform.localScale;
		scale *= 1.1f;
		scale.z = 1;
		// ignoretimescale lets the pulse run even though SetPaused(true) has just been called.
		iTween.ScaleTo(header, iTween.Hash("scale", scale, "time", 0.5f, "looptype", "pingPong", "ignoretimescale", true));
		
	}
	
	public override void UpdateStateActive()
	{
		// Input is read only while no choice is pending, so presses during the click animation are
		// ignored; the else-if chain gives Resume priority.
		if(clickedButton == null)
		{		
			if(buttonResume.Clicked() || OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P01))
			{
				BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/button_levelselected") );
				clickedButton = buttonResume;
			}
			else if(buttonRestart.Clicked() || OuyaInput.GetButtonDown(OuyaButton.U, OuyaPlayer.P01))
			{
				BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/button_levelselected") );
				clickedButton = buttonRestart;
			}
			else if(buttonMap.Clicked() || OuyaInput.GetButtonDown(OuyaButton.A, OuyaPlayer.P01))
			{
				BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/button_levelselected") );
				clickedButton = buttonMap;
			}
		}
		if(clickedButton != null && ! clickedButton.Animating())
		{			
			if(clickedButton == buttonResume)
			{
				clickedButton = null;
				
				// Resume hands control to the ScreenBase on the scene object named ScreenGameplay.
				SwitchScreen(GameObject.Find("ScreenGameplay").GetComponent<ScreenBase>());
			}
			if(clickedButton == buttonRestart)
			{
				clickedButton = null;
				
				Application.LoadLevel(Application.loadedLevel);
			}
			if(clickedButton == buttonMap)
			{
				clickedButton = null;
				Application.LoadLevel("3dmap");
			}	
		}

	}
}
