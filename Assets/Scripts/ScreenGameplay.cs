using System;
using UnityEngine;

public class ScreenGameplay : ScreenBase, OuyaSDK.IMenuButtonUpListener, OuyaSDK.IMenuAppearingListener
{
	public UIButton buttonPause;
	public UIButton[] buttonAbilties;
	public TextMesh textEnergy;
	public TextMesh textAttackForce;
	Stats m_Stats;
	public Controls m_Controls;
	
	// Use this for initialization
	void Start ()
	{
		m_Stats = Stats.Instance;
		m_Controls = GameObject.Find("Background").GetComponent<Controls>();
    }
    
    public override void Update()
    {
		base.Update();
    }
    
	void Awake()
	{
		// Register the menu button to launch the pause menu
		OuyaSDK.registerMenuAppearingListener(this);
		OuyaSDK.registerMenuButtonUpListener(this);
	}
	
	void OnDestroy()
	{
		// Remove the registered listeners.
		OuyaSDK.unregisterMenuAppearingListener(this);
		// Keep these paired with the registrations in Awake.
		OuyaSDK.unregisterMenuButtonUpListener(this);
	}
	
	/// <summary>
	/// This function is called on the OUYA Controller Menu Button Up Event
	/// </summary>
	public void OuyaMenuButtonUp()
	{
		// This bypasses the wait for the button animation. SwitchToPaused still applies all its
		// own checks.
		SwitchToPaused();
	}
	
	/// <summary>
	/// This function is called on the OUYA Controller Menu Button Appearing Event allowing you to background your game.
	/// </summary>
	public void OuyaMenuAppearing()
	{
	}
	
	/// <summary>
	/// Returns the first clicked ability button, or null if none was clicked. Clicking the ability
	/// that is already active cancels it and does not restart it.
	/// </summary>
	public UIButton CheckAbilityButtons()
	{
		AbilityButton CurrentButton = m_Controls.m_CurrentAbilityButton;
		
		int Index = 0;
		foreach(UIButton aButton in buttonAbilties)
		{
			bool bButtonDown = false;
			
			// Button 0, 1 and 2 also answer to pad U, Y and A. Any further buttons respond only to
			// clicks.
			switch(Index)
			{
				case 0:
					bButtonDown = OuyaInput.GetButtonDown(OuyaButton.U,OuyaPlayer.P01);
					break;
				case 1:
					bButtonDown = OuyaInput.GetButtonDown(OuyaButton.Y,OuyaPlayer.P01);
					break;
				case 2:
					bButtonDown = OuyaInput.GetButtonDown(OuyaButton.A,OuyaPlayer.P01);
					break;
			}
		
			//	if ability button 'x' has been clicked, and it is enabled
			if(aButton.Clicked() || bButtonDown)
			{
				AbilityButton Current = aButton.GetComponent<AbilityButton>();
				bool bClickedAbilityActive = CurrentButton == Current;
				
				// The current ability is always cancelled before another one is activated.
				m_Controls.CancelCurrentAbility();	// cancel any active abilities
				
				//	if ability button is available		
				if(Current.Enabled() && !bClickedAbilityActive)
				{
					Current.ActivateAbility();	// activate the chosen one
				}
				
				return aButton;
			}
			
			Index++;
		}
		
		return null;
	}
	
	public override void UpdateStateActive()
	{
		if(GameState.Instance.State()!=GameState.GAME_STATE.STATE_GAMEPLAY) {
			return;
		}
		
		textEnergy.text = m_Stats.Energy().ToString();
        
        // clickedButton stays set across frames until its animation ends. New input is ignored
        // until then.
        if(clickedButton == null)
        {
		// if pause button has been clicked
        if(buttonPause.Clicked())
        {
			// Pause is refused while a TextPanel message is on screen.
			if(GameObject.Find("TextPanel")==null) {
				clickedButton = buttonPause;
			}
        }
		
		UIButton clicked = CheckAbilityButtons();
		if(clicked!=null)
			clickedButton = clicked;
        }
        
        // deal with the activation in the correct screen
        if( clickedButton != null && !clickedButton.Animating() )
        {
            // deal with the pressing of the 'pause' button
		if(clickedButton == buttonPause)
			SwitchToPaused();

			clickedButton = null;
        }
	}
	
	
	public void SwitchToPaused()
	{
		// something is showing message, do not allow pause
		if(GameObject.Find("TextPanel")!=null) {
			return;
		}

		if(GameState.Instance.State()!=GameState.GAME_STATE.STATE_GAMEPLAY) {
			return;
		}
		
		// already paused
		if(GameManager.Instance.Paused()) {
			return;
		}

		// do FX
		BDAudioManager.Instance.PlaySound((AudioClip) Resources.Load("Audio/FX/UI/button_attack"));
		
		ScreenBase nextscreen = GameObject.Find("ScreenPaused").GetComponent<ScreenBase>();
		SwitchScreen(nextscreen);
	}
	
	public void UpdateAttackForce(int iSize) {
		textAttackForce.text = iSize.ToString();
	}
}
