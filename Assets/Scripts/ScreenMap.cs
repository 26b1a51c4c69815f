/*
 * Drives the planet map menu. Start prepares GameManager and moves the camera instantly to the
 * furthest planet reached. On first play it also hides the planet arrows and shows the tutorial
 * panel. Each active frame reads stick, trigger, gamepad and touch input into clickedButton and
 * acts at once: it moves between planets, opens the level-select panel or starts a purchase.
 * MoveToPlanet refreshes the planet text, which re-runs the level-select Setup, then places the
 * sector mesh and arrows, moves the camera and lets only the chosen planet rotate.
 */
using System;
using UnityEngine;

public class ScreenMap : ScreenBase
{
	public float RepeatTick = 0.0f;
	public float RepeatDelay = 0.5f;
	
    public UIButton buttonNextPlanet;
    public UIButton buttonPreviousPlanet;
    public UIButton buttonAttack;
	public UIButton buttonMore;
	public UIButton buttonUpgrade;
    public Camera camera3D;
    public TextMesh textPlanetName;
    public TextMesh textPlanetCompletion;
    public TextMesh textStarsCollected;
	
	public Transform attackButtonOuyaIcon;
    
    public int CurrentPlanet = 0;
    private int m_iTotalPlanets = 0;
    public Transform[] Planets;
    public float CameraTime = 1.0f;
    
    private bool m_bLevelSelectActive = false;
    public Transform sectorMesh;
    public Vector3[] SectorMeshOffsets;
    
    public Transform Splash;

	/// <summary>
	/// Copied from the FirstPlayMenu pref only in Start, so first-play limits on this screen last
	/// until the map starts again.
	/// </summary>
	private int m_iFirstPlay = 1;
	
	public Transform textPanel;

	void Start()
	{
		GameManager.Instance.Init();
		GameManager.Instance.SetPaused(false);
		
		if (!GameManager.Instance.ShowSplash())
		{
			this.Splash.gameObject.active = false;
		}
		
		SwitchState(ScreenState.STATE_SHOWING);

        m_iTotalPlanets = 0;
        
        for (int i = 0; i < Planets.Length; i++)
        {
            m_iTotalPlanets++;
        }

        TogglePlanetArrowButtons();
        ShowPlanetInfo(0);
        GameObject.Find("Screen_LevelSelect").GetComponent<ScreenLevelSelect>().SwitchState(ScreenState.STATE_HIDDEN);
        
        // Work out which planet to start on
        CurrentPlanet = GameManager.Instance.PlanetReached();

        // Move to the latest planet (/or the last)
        MoveToPlanet(CurrentPlanet, true);
		
		Planets[CurrentPlanet].GetComponent<Rotate3DMap>().enabled = true;
        
        m_iFirstPlay = PlayerPrefs.GetInt("FirstPlayMenu", 1);
        
        // This runs after MoveToPlanet, whose arrow toggling would otherwise turn the arrows back
        // on.
        if (m_iFirstPlay == 1)
        {
            // Hide arrow buttons
            buttonNextPlanet.gameObject.active = false;
            buttonPreviousPlanet.gameObject.active = false;

            textPanel.gameObject.SetActiveRecursively(true);
		}
		
		BDAudioManager.Instance.PlayMusic((AudioClip) Resources.Load("Audio/Music/music_menu"), true);
		
		CalculateStarTotal();
	}
	
	void CalculateStarTotal()
	{
		int iStars = 0;
		// Three stars for each of eight levels on every planet, less one. With eight planets that
		// is 8*3*8-1 = 191.
		int iPossibleStars = (m_iTotalPlanets * 3) * 8;
		iPossibleStars--;	// don't include the last level, nobody ever collects all the stars in that...
		
		for (int i = 0; i < m_iTotalPlanets; i++)
		{
			for (int j = 0; j < 8; j++)
			{
				// Get which stars the player has collected
				iStars += PlayerPrefs.GetInt("StarTime" + i + "-" + j, 0);
				// Each saved value is added as is, so the total assumes flags of 0 or 1.
				iStars += PlayerPrefs.GetInt("StarCaptured" + i + "-" + j, 0);
				iStars += PlayerPrefs.GetInt("StarBonus" + i + "-" + j, 0);
			}
		}
		
		// Display the number of stars collected
		textStarsCollected.text = iStars.ToString() + " / " + iPossibleStars.ToString();
	}
	
    
    public override void Update()
    {
		// Update splash screen
		if(Splash.gameObject.active)
		{
			Color c = Splash.renderer.material.color;
			
			// Alpha drops by one per second, so a fully opaque splash fades in about a second and
			// is then deactivated, which also ends this branch.
			if(c.a <= 0)
			{
				Splash.gameObject.active = false;
			}
			else
			{
				c.a -= (1.0f * Time.deltaTime);
				Splash.renderer.material.color = c;
			}
		}
		
		base.Update();
    }
    
	public override void EnterStateShowing()
	{
	}
	
	public override void EnterStateHidden()
	{
	}

    public override void UpdateStateActive()
    {
		
		// do we need to toggle off the purchase button
		buttonUpgrade.gameObject.SetActive(!GameManager.Instance.GamePurchased);
		
        if(clickedButton == null)
        {
			// query user input
			Vector2 v2Dir = new Vector2(OuyaInput.GetAxis(OuyaAxis.LX,OuyaPlayer.P01), OuyaInput.GetAxis(OuyaAxis.LY,OuyaPlayer.P01));
			v2Dir.Normalize();
			
			bool bLeft = false;
			bool bRight = false;
			
			// Only the horizontal axis matters here. It uses the same repeat timing as the level
			// grid: a move on the first push, then one every RepeatDelay seconds.
			if(v2Dir==new Vector2(0,0)) {
				RepeatTick = 0.0f;
			} else {
				RepeatTick -= Time.deltaTime;
				
				if(RepeatTick <= 0.0f) {
					RepeatTick = RepeatDelay;
				
					if(v2Dir.x > 0.8f){
						bRight = true;
					} else if(v2Dir.x <= -0.8f) {
						bLeft = true;
					}
				}
			}
		
            // deal with the pressing of the 'attack' button  
			if(buttonAttack.Clicked()|| 
				(OuyaInput.GetButtonDown(OuyaButton.O,OuyaPlayer.P01) && CurrentPlanet <= GameManager.Instance.PlanetReached()))
            {
                // The O button opens level select only on a planet reached, matching when the
                // attack button is shown.
                clickedButton = buttonAttack;
            }

			// deal with the pressing of the 'upgrade' button
			if(!GameManager.Instance.GamePurchased && OuyaInput.GetButtonDown(OuyaButton.U,OuyaPlayer.P01))
			{
				clickedButton = buttonUpgrade;
			}			
			
            // Planet switching is blocked while the level-select panel is open and during first
            // play. If both arrows fire in one frame, the later check, previous, wins.
            if(!m_bLevelSelectActive && m_iFirstPlay == 0)
            {
                // deal with the pressing of the 'next planet' button
                if(buttonNextPlanet.Clicked() || 
					OuyaInput.GetButtonDown(OuyaButton.RT,OuyaPlayer.P01) ||
					bRight)
            	{
                	clickedButton = buttonNextPlanet;
            	}
	
            	// deal with the pressing of the 'previous planet' button
				if(buttonPreviousPlanet.Clicked() || 
					OuyaInput.GetButtonDown(OuyaButton.LT,OuyaPlayer.P01) ||
					bLeft)
            	{
                	clickedButton = buttonPreviousPlanet;
            	}
	        }
		}
		
        // Unlike the level-select screen, the action runs in the same frame without waiting for
        // the button animation.
        if( clickedButton != null )
        {
            // deal with the pressing of the 'next planet' button
            if(clickedButton == buttonNextPlanet)
            {
                NextPlanet();
            }
	
            // deal with the pressing of the 'previous planet' button
            if(clickedButton == buttonPreviousPlanet)
            {
                PreviousPlanet();
            }
	
            // deal with the pressing of the 'attack' button
            if(clickedButton == buttonAttack)
            {
                // FTUE
                if (m_iFirstPlay == 1)
                {
                    // During first play the attack press also advances the tutorial panel, which
                    // must exist under the name TextPanel.
                    GameObject.Find("TextPanel").GetComponent<TextPanel>().Next();
                }

                ShowLevelSelect();
            }
			
			// deal with the upgrade button
			if(clickedButton == buttonUpgrade)
			{
				GameManager.Instance.PurchaseGame();
			}
			
			clickedButton = null;
        }
    }
    
    public void ShowLevelSelect()
    {
        // The arrows are hidden and m_bLevelSelectActive is set so that input handling and
        // TogglePlanetArrowButtons leave planet navigation alone while the panel is open.
        buttonNextPlanet.transform.gameObject.active = false;
        buttonPreviousPlanet.transform.gameObject.active = false;
        
        m_bLevelSelectActive = true;
        GameObject.Find("Screen_LevelSelect").GetComponent<ScreenLevelSelect>().SwitchState(ScreenState.STATE_SHOWING);
    }
    
    public void HideLevelSelect()
    {
        // Arrows return only outside first play and only where a neighbouring planet exists. With
        // eight planets, next is hidden on planet 7 and previous on planet 0.
        buttonNextPlanet.transform.gameObject.active = m_iFirstPlay == 0 && CurrentPlanet < m_iTotalPlanets - 1;
        buttonPreviousPlanet.transform.gameObject.active = m_iFirstPlay == 0 && CurrentPlanet > 0;
        
        m_bLevelSelectActive = false;
        GameObject.Find("Screen_LevelSelect").GetComponent<ScreenLevelSelect>().SwitchState(ScreenState.STATE_HIDING);
        
		if (CurrentPlanet <= GameManager.Instance.PlanetReached())
		{
			buttonAttack.transform.gameObject.active = true;
        	attackButtonOuyaIcon.gameObject.active = true;
		}
		else
		{
			buttonAttack.transform.gameObject.active = false;
        	attackButtonOuyaIcon.gameObject.active = false;
		}
    }
    
    public void NextPlanet()
    {
        // Stepping past the end is undone and nothing moves. With eight planets, planet 7 steps to
        // 8, is reset to 7 and the method returns.
        CurrentPlanet++;
        
        if (CurrentPlanet >= m_iTotalPlanets)
        {
            CurrentPlanet = m_iTotalPlanets - 1;
            return;
        }

        MoveToPlanet(CurrentPlanet);
    }

    public void PreviousPlanet()
    {
        CurrentPlanet--;
        
        if (CurrentPlanet < 0)
        {
            CurrentPlanet = 0;
            return;
        }

        MoveToPlanet(CurrentPlanet);
    }

    private void TogglePlanetArrowButtons()
    {
        // Attack visibility is left alone while the level-select panel is open, because
        // HideLevelSelect sets it on close.
        if(!m_bLevelSelectActive)
        {
            buttonAttack.transform.gameObject.active = CurrentPlanet <= GameManager.Instance.PlanetReached();
            attackButtonOuyaIcon.gameObject.active = buttonAttack.transform.gameObject.active;
        }
        
        // This does not check first play, so a caller that needs hidden arrows must hide them
        // afterwards, as Start does.
        if(CurrentPlanet == 0)
        {
            buttonNextPlanet.gameObject.active = true;
            buttonPreviousPlanet.gameObject.active = false;
        }
        else if(CurrentPlanet == m_iTotalPlanets-1)
        {
            buttonNextPlanet.gameObject.active = false;
            buttonPreviousPlanet.gameObject.active = true;
        }
        else
        {
            buttonNextPlanet.gameObject.active = true;
            buttonPreviousPlanet.gameObject.active = true;
        }
    }

    public void MoveToPlanet(int iPlanet, bool bInstant = false)
    {
        ShowPlanetInfo(iPlanet);
        
        // Only indices below seven get the sector mesh, reparented to the planet at its per-planet
        // offset.
        if(iPlanet<7)
        {
            sectorMesh.parent = Planets[iPlanet];
            sectorMesh.transform.localPosition = SectorMeshOffsets[iPlanet];
        }

        TogglePlanetArrowButtons();
		
        Vector3 newposition = camera3D.transform.position;
        // Only x follows the planet; the camera keeps its y and z.
        newposition.x = Planets[iPlanet].position.x;
		
		if(bInstant) {
			camera3D.transform.position = newposition;
		} else {
        	iTween.MoveTo(camera3D.gameObject, newposition, CameraTime);
		}
		
		// Stop the other planets moving
		for (int i = 0; i < 7; i++)
		{
			// Indices 0-6 are visited, so Planets needs at least seven entries. Only the target
			// keeps its Rotate3DMap running.
			if (i != iPlanet)
			{
				Planets[i].GetComponent<Rotate3DMap>().enabled = false;
			}
			else
			{
				Planets[i].GetComponent<Rotate3DMap>().enabled = true;
			}
		}
    }

    public void ShowPlanetInfo(int iPlanet)
    {
        // Get planet info, for displaying in GUI
        PlanetInfo planetinfo = Planets[iPlanet].GetComponent<PlanetInfo>();
		int iLevels = GameManager.Instance.LevelReached(iPlanet);
		
		if (iPlanet == 7)
		{
			textPlanetName.text = "8. Coming Soon!";
			textPlanetCompletion.text = "LOCKED";
		}
        else if(iPlanet <= GameManager.Instance.PlanetReached())
        {
            textPlanetName.text = (planetinfo.Number + 1).ToString() + ". " + planetinfo.Name + " - " + iLevels.ToString();
            // For a reached planet, 3 levels reached out of 8 gives "3 / 8 Completed". Number is
            // shown plus one.
            textPlanetCompletion.text = iLevels + " / " + GameManager.Instance.PlanetLevels(iPlanet) + " Completed";
        }
        else
        {
            textPlanetName.text = (planetinfo.Number + 1).ToString() + ". " + planetinfo.Name;
            textPlanetCompletion.text = "LOCKED";
        }
        
        // Setup level info too
        GameObject.Find("Screen_LevelSelect").GetComponent<ScreenLevelSelect>().Setup();
    }
}
