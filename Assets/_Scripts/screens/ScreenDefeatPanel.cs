/*
 * A defeat panel. It shows itself on start, plays a sound and pulses the header. While active, a
 * click or pad press picks Retry or Map. Once that button stops animating, the game is unpaused
 * and the current level reloads or the map scene loads.
 */
using UnityEngine;

public class ScreenDefeatPanel : ScreenBase
{
	public UIButton buttonRetry;
	public UIButton buttonMap;
	public GameObject header;

	// Use this for initialization
	void Start ()
	{
		SwitchState(ScreenState.STATE_SHOWING);
		BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/UI/panel_defeat"), 0.25f);

	}

	public override void Update ()
	{
		base.Update();
	}

	public override void EnterStateShowing()
	{
		// Scales the header to 110% in x and y with z at 1. It ping-pongs every 0.5 seconds and
		// ignores time scale, so it animates even at zero time scale.
		Vector3 target = header.transform.localScale;
		target *= 1.1f;
		target.z = 1.0f;
		
		iTween.ScaleTo(header, iTween.Hash("scale", target, "time", 0.5f, "looptype", "pingPong", "ignoretimescale", true));
	}

	public override void EnterStateHidden()
	{
	}

	public override void UpdateStateActive ()
	{

		// Only one choice is latched. Later input is ignored until the chosen button's animation
		// ends.
		if(clickedButton == null)
		{
			if(buttonRetry.Clicked() || OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P01))
			{
				BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/UI/button_levelselected"));
				clickedButton = buttonRetry;
			}
			else if(buttonMap.Clicked() || OuyaInput.GetButtonDown(OuyaButton.A, OuyaPlayer.P01))
			{
				BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/UI/button_levelselected"));
				clickedButton = buttonMap;
			}
		}
		
		if(clickedButton != null)
		{
			if(!clickedButton.Animating())
			{

				if(clickedButton == buttonRetry)
				{
					GameManager.Instance.SetPaused(false);
					Application.LoadLevel(Application.loadedLevel);
				}

				if(clickedButton == buttonMap)
				{
					GameManager.Instance.SetPaused(false);
					Application.LoadLevel("3dmap");
				}

				clickedButton = null;
			}
		}
	}
}
