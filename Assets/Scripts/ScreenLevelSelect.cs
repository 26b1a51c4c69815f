/*
 * Runs the level-select panel for the planet chosen on the map. Start builds eight level buttons
 * from a prefab, places them at placeholder dummies and gives each a cell on a four-by-two grid.
 * Setup runs when the panel shows and whenever the map changes its planet info; it unlocks the
 * levels reached and selects the furthest one. Each active frame collects stick, arrow-key,
 * gamepad and touch input into clickedButton. It acts only once that button's animation has
 * finished, either loading the level through GameManager or asking the map to hide the panel.
 */
using System;
using UnityEngine;

public class ScreenLevelSelect : ScreenBase 
{
	private const int MAX_LEVELS = 8;
	
	/// <summary>
	/// Counts down while the stick is held and resets to zero on release, so the first push moves
	/// at once and holding repeats every RepeatDelay seconds.
	/// </summary>
	public float RepeatTick = 0.0f;
	public float RepeatDelay = 0.5f;
	
	public UIButton[] buttonLevels;
	public UIButton buttonBack;
	public Transform ouyaBackIcon;
	
	public Transform prefabLevelButton;
	public Transform[] levelButtonDummies;
	
	// user select tracking
	public int iCurrentSelection;
	public Transform selectionHighlight;
	public Vector3 originalScale;
	public Vector2 selectionGridPos;
	
	public enum SELECTION_DIRECTION
	{
		UP=0,
		RIGHT,
		DOWN,
		LEFT
	};
	
	// Use this for initialization
	void Start ()
	{
		// Each prefab copy takes its dummy's sprite position and replaces that slot in
		// buttonLevels, so dummies and buttons must line up by index.
		for(int i=0; i<buttonLevels.Length; ++i) {
			Transform levelButton = Instantiate(prefabLevelButton) as Transform;
			levelButton.parent = base.transform;
			levelButton.GetComponent<Sprite>().position = levelButtonDummies[i].GetComponent<Sprite>().position;
			
			buttonLevels[i] = levelButton.GetComponent<UIButton>();
			levelButton.GetComponent<LevelButton>().SetLevelNumber(i);
		}

		// Cells are (column,row), with row 0 for levels 0-3 and row 1 for levels 4-7, matching the
		// index rule in MoveSelection.
		buttonLevels[0].GetComponent<LevelButton>().gridPosition = new Vector2(0, 0);
		buttonLevels[1].GetComponent<LevelButton>().gridPosition = new Vector2(1, 0);
		buttonLevels[2].GetComponent<LevelButton>().gridPosition = new Vector2(2, 0);
		buttonLevels[3].GetComponent<LevelButton>().gridPosition = new Vector2(3, 0);
		buttonLevels[4].GetComponent<LevelButton>().gridPosition = new Vector2(0, 1);
		buttonLevels[5].GetComponent<LevelButton>().gridPosition = new Vector2(1, 1);
		buttonLevels[6].GetComponent<LevelButton>().gridPosition = new Vector2(2, 1);
		buttonLevels[7].GetComponent<LevelButton>().gridPosition = new Vector2(3, 1);

		// Store their original scale
		originalScale = buttonLevels[0].transform.localScale;
		
		// start with nothing selected
		SetSelection(-1);

		// We're done with the dummy level buttons
		for(int i=0; i<buttonLevels.Length; ++i) {
			Destroy(levelButtonDummies[i].gameObject);
		}
		
		for (int i = 0; i < MAX_LEVELS; i++)
		{
			buttonLevels[i].gameObject.GetComponent<LevelButton>().SetLevelNumber(i);
		}
	}
    
    public override void Update()
    {
		base.Update();
    }
    
	public override void EnterStateShowing()
	{
		SetVisible(true);
		Setup();
	}
	
	public override void EnterStateHidden()
	{
		SetVisible(false);
	}
	
	public void SetVisible(bool bFlag)
	{
		gameObject.SetActiveRecursively(bFlag);
		// Only the root is re-enabled after the recursive call, so the children hide while this
		// object stays active and keeps receiving Unity updates.
		gameObject.active = true;
		
		// no way back during the first play
		if(bFlag && PlayerPrefs.GetInt("FirstPlayMenu", 1) == 1) {
			buttonBack.gameObject.active = false;
			ouyaBackIcon.gameObject.active = false;
		}
	}
    
    public override void UpdateStateActive()
    {
        if(clickedButton == null)
        {
			bool bEnterPressed = false;
			
			Vector2 v2Dir = new Vector2(OuyaInput.GetAxis(OuyaAxis.LX,OuyaPlayer.P01), OuyaInput.GetAxis(OuyaAxis.LY,OuyaPlayer.P01));
			v2Dir.Normalize();
			
			if(v2Dir== new Vector2(0,0)) {
				RepeatTick = 0.0f;
			} else {
				RepeatTick -= Time.deltaTime;
				
				if(RepeatTick <= 0.0f) {
					RepeatTick = RepeatDelay;
					
					// The input is normalised, so a diagonal such as (0.7,0.7) passes none of the
					// 0.8 thresholds and moves nothing. Horizontal is tested before vertical.
					if(v2Dir.x <= -0.8f){
						MoveSelection(SELECTION_DIRECTION.LEFT);
					}else if(v2Dir.x > 0.8f){
						MoveSelection(SELECTION_DIRECTION.RIGHT);
					}else if(v2Dir.y > 0.8f){
						MoveSelection(SELECTION_DIRECTION.UP);
					}else if(v2Dir.y <= -0.8f){
						MoveSelection(SELECTION_DIRECTION.DOWN);
					}
				}
			}
			
			if(OuyaInput.GetButtonDown(OuyaButton.O,OuyaPlayer.P01) || Input.GetKeyDown(KeyCode.Space)){
				if(iCurrentSelection != -1) {
					bEnterPressed = true;
				}
			}
			
			if (Input.GetKeyDown(KeyCode.UpArrow))
			{
				MoveSelection(SELECTION_DIRECTION.UP);
			}
			else if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				MoveSelection(SELECTION_DIRECTION.RIGHT);
			}
			else if (Input.GetKeyDown(KeyCode.DownArrow))
			{
				MoveSelection(SELECTION_DIRECTION.DOWN);
			}
			else if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				MoveSelection(SELECTION_DIRECTION.LEFT);
			}
			
			// have any of the level buttons been clicked
			for(int i=0; i<buttonLevels.Length; ++i) {
				// Locked buttons ignore both touch and confirm, and a confirm applies only to the
				// button whose index equals the current selection.
				if(buttonLevels[i].gameObject.GetComponent<LevelButton>().Unlocked()) {
					if(buttonLevels[i].Clicked() || (bEnterPressed && iCurrentSelection==i))
					{
						ScreenMap screenMap = GameObject.Find("Screen_Map").GetComponent<ScreenMap>();
						
						// Planets with index 2 or above need the full game. Until it is bought,
						// choosing a level starts the purchase and records no button.
						if(screenMap.CurrentPlanet >=2 && !GameManager.Instance.GamePurchased) {
							// offer the full game
							GameManager.Instance.PurchaseGame();
						} else {
							// Detach all children Transforms before switching screens!
							foreach(Transform t in GetComponentsInChildren(typeof(Transform),true)) {
								t.parent = null;
							}
				
							clickedButton = buttonLevels[i];
						}
					}
				}
			}
				
			// the back button has been clicked
			if(buttonBack.Clicked() || (buttonBack.gameObject.active && OuyaInput.GetButtonDown(OuyaButton.A,OuyaPlayer.P01)))
			{
				// The gamepad A press counts only while the back button is shown, and SetVisible
				// hides that button during first play.
				clickedButton = buttonBack;
			}
		}
		
        // deal with the activation
		if( clickedButton != null && !clickedButton.Animating() )
		{
			// deal with the clicking of the level buttons
			for(int i=0; i<buttonLevels.Length; ++i) {
				// Runs once the clicked button stops animating. The first level load clears
				// FirstPlayMenu, which SetVisible and the map's Start read to leave first-play
				// mode.
				if(clickedButton == buttonLevels[i] &&
					buttonLevels[i].gameObject.GetComponent<LevelButton>().Unlocked()) {
					ScreenMap screenMap = GameObject.Find("Screen_Map").GetComponent<ScreenMap>();
					
					// FTUE - for tutorial complete
					if (PlayerPrefs.GetInt("FirstPlayMenu", 1) == 1)
					{
						PlayerPrefs.SetInt("FirstPlayMenu", 0);
					}
						
					// load gameplay screen
					GameManager.Instance.LoadLevel(screenMap.CurrentPlanet, i);
				}
			}
			
			// deal with the back button
			if(clickedButton == buttonBack) {
				GameObject.Find("Screen_Map").GetComponent<ScreenMap>().HideLevelSelect();
			}
			
			clickedButton = null;
		}
		
	}
    
    private void FixedUpdate()
    {
    }
    
    public void Setup()
    {
		// The map calls Setup on every planet change, so this guard keeps a hidden panel from
		// being rebuilt.
		if( m_State == ScreenState.STATE_HIDDEN ||
			m_State == ScreenState.STATE_HIDING) {
			return;
		}
		
        ScreenMap screenMap = GameObject.Find("Screen_Map").GetComponent<ScreenMap>();
        
        if(screenMap.CurrentPlanet <= GameManager.Instance.PlanetReached())
        {
			int iMaxLevel = GameManager.Instance.LevelReached(screenMap.CurrentPlanet);
			// A reached value of eight is clamped to seven, the last button index. For example, a
			// reached value of 3 unlocks levels 0-3 and selects level 3.
			if(iMaxLevel==MAX_LEVELS) iMaxLevel = MAX_LEVELS - 1;
	        SetSelection(iMaxLevel);
			
            // Unlock levels up to and including those which have been reached on this planet
			for (int i = 0; i < MAX_LEVELS; i++)
			{
				buttonLevels[i].gameObject.GetComponent<LevelButton>().SetUnlocked(i <= iMaxLevel);
			}
		}
		else
		{
			// A planet beyond the one reached shows every level locked, with no selection.
			SetSelection(-1);
			
			for (int i = 0; i < MAX_LEVELS; i++)
			{
				buttonLevels[i].gameObject.GetComponent<LevelButton>().SetUnlocked(false);
			}
		}
    }
	
	public void SetSelection(int iIndex)
	{
		// undo old selection
		iCurrentSelection = iIndex;
		// Every button returns to the stored scale before the new one is enlarged, so at most one
		// button stays enlarged after this call.
		for(int i=0; i<buttonLevels.Length; ++i) {
			buttonLevels[i].transform.localScale = originalScale;
		}
		
		if(iCurrentSelection==-1) {
			selectionHighlight.renderer.enabled = false;
			return;
		}
		
		selectionGridPos = buttonLevels[iCurrentSelection].GetComponent<LevelButton>().gridPosition;
		
		// modify new selection
		Vector3 vnew = originalScale;
		vnew.Scale(new Vector3(1.15f, 1.15f, 1));
		
		// Set the new button's scale
		buttonLevels[iCurrentSelection].transform.localScale = vnew;
			
		// show the selection highlight
		selectionHighlight.renderer.enabled = true;
		selectionHighlight.transform.position = buttonLevels[iCurrentSelection].transform.position + new Vector3(0,0,1);
	}
	
	public bool MoveSelection(SELECTION_DIRECTION direction)
	{
		Vector2 dir = new Vector2(0,0);

		switch(direction)
		{
		// UP lowers the row, because row 0 holds the first four levels.
		case SELECTION_DIRECTION.UP:	dir = new Vector2(0,-1);	break;
		case SELECTION_DIRECTION.RIGHT:	dir = new Vector2(1,0);		break;
		case SELECTION_DIRECTION.DOWN:	dir = new Vector2(0,1);		break;
		case SELECTION_DIRECTION.LEFT:	dir = new Vector2(-1,0);	break;
		}
		
		Vector2 newgridpos = selectionGridPos + dir;
		
		// validity checks - within bounds
		if(newgridpos.x<0 || newgridpos.x>3)
			return false;

		if(newgridpos.y<0 || newgridpos.y>1)
			return false;
		
		// Row-major index with four columns: cell (1,1) gives 1*4+1 = 5.
		int iNewSelection = ((int)newgridpos.y)*4 + ((int)newgridpos.x);
		
		// make sure destination is unlocked
		if(!buttonLevels[iNewSelection].gameObject.GetComponent<LevelButton>().Unlocked()) {
			// A locked cell stops the move and leaves the selection unchanged; it is never jumped
			// over.
			return false;
		}
		
		SetSelection(iNewSelection);
		return true;
	}
}
