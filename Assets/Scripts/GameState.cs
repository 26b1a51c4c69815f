/*
 * Lazily created singleton that holds the current game state. SwitchState runs the leave action of
 * the old state, then stores the new state and runs its enter action. Leaving gameplay clears the
 * building selection, the intro chains straight into gameplay, and entering gameplay activates the
 * ScreenGameplay screen. Victory and defeat pause the game and spawn a transition effect and a
 * summary panel.
 */
using UnityEngine;

public class GameState : MonoBehaviour
{
	private static GameState instance = null;
	
	public static GameState Instance
	{
		get
		{
			if ( instance == null)
			{
				// If no instance exists yet, a new GameObject named GameState is created to host
				// it.
				GameObject tempGame = new GameObject("GameState");
				instance = tempGame.AddComponent<GameState>();
			}
			return instance;
		}
	}

	public enum GAME_STATE
	{
		STATE_NONE,								// unknown state that shouldn't occur
		STATE_LEVEL_INTRO,						// displaying the level name 
		STATE_GAMEPLAY,							// main gameplay state
		STATE_PAUSED,							// pause overide for selection purposes
		STATE_LEVEL_SUMMARY_VICTORY,			// victory on level
		STATE_LEVEL_SUMMARY_DEFEAT				// display failure on level
	};

	public GAME_STATE	m_CurrentState = GAME_STATE.STATE_NONE;

	/// <summary>
	/// Unpauses and returns to STATE_NONE without running any leave or enter action.
	/// </summary>
	public void Init()
	{
		GameManager.Instance.SetPaused(false);
		m_CurrentState = GAME_STATE.STATE_NONE;
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public GAME_STATE State()
	{
		return m_CurrentState;
	}
	public bool SwitchState( GAME_STATE newState)
	{
		// LeaveState and EnterState both return true, so SwitchState returns true.
		if (!LeaveState(m_CurrentState))
			return false;
		if (!EnterState(newState))
			return false;
		return true;
	}
	bool LeaveState( GAME_STATE oldState)
	{
		switch (oldState)
		{
			case GAME_STATE.STATE_GAMEPLAY:
			{
				LeaveStateGamePlay();
				break;
			}
		}
		return true;
	}
	
	bool EnterState( GAME_STATE newState)
	{
		// The state is stored before the switch, so the nested SwitchState from the intro case
		// leaves the intro state, not the one before it.
		m_CurrentState = newState;
		
		switch (newState)
		{
			case GAME_STATE.STATE_LEVEL_SUMMARY_DEFEAT:
			{
				ShowDefeatPanel();
				break;
			}
			case GAME_STATE.STATE_LEVEL_SUMMARY_VICTORY:
			{
				ShowVictoryPanel();
				break;
			}
			case GAME_STATE.STATE_LEVEL_INTRO:
			{
				SwitchState(GAME_STATE.STATE_GAMEPLAY);
				break;
			}
			case GAME_STATE.STATE_GAMEPLAY:
			{
				GameObject.Find("ScreenGameplay").GetComponent<ScreenGameplay>().SwitchState(ScreenBase.ScreenState.STATE_ACTIVE);
				break;
			}
				
		}
		return true;
	}

	void LeaveStateGamePlay()
	{
		GameObject.Find("Background").GetComponent<Controls>().DeselectAllBuildings();
	}

	public void ShowVictoryPanel()
	{
		GameManager.Instance.SetPaused(true);
		// Victory also records level completion; defeat does not.
		GameManager.Instance.LevelCompleted();
		Instantiate(Resources.Load("Prefabs/UI/TransitionExplosion"));
		Instantiate(Resources.Load("Prefabs/UI/SummaryPanel_Victory"));
	}

	public void ShowDefeatPanel()
	{
		GameManager.Instance.SetPaused(true);

		Instantiate(Resources.Load("Prefabs/UI/TransitionExplosion"));
		Instantiate(Resources.Load("Prefabs/UI/SummaryPanel_Defeat"));
	}
}
