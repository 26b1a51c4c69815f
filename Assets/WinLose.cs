using UnityEngine;

public class WinLose : MonoBehaviour 
{
	int m_iFrame = 0;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (GameManager.Instance.Paused()) return;
		
		m_iFrame++;
		int iTeam1HouseCount = 0;
		int iTeam2HouseCount = 0;
		
		// The houses are counted every 30 frames, not every frame.
		if (m_iFrame >= 30)
		{
			m_iFrame = 0;			
			
			GameObject[] buildings = GameObject.FindGameObjectsWithTag("House");
			
			foreach (GameObject obj in buildings)
			{
				if (obj.GetComponent<BaseBuilding>().IgnoredByStats == true) continue;
			
				if (obj.GetComponent<BaseBuilding>().Team() == 1)
					iTeam1HouseCount++;
				else if (obj.GetComponent<BaseBuilding>().Team() == 2)
					iTeam2HouseCount++;
			}
			
			// Checked first, so losing all houses on both sides counts as defeat.
			if (iTeam1HouseCount == 0)
			{
				GameObject.Find("GameState").GetComponent<GameState>().SwitchState(GameState.GAME_STATE.STATE_LEVEL_SUMMARY_DEFEAT);
			}
			else if (iTeam2HouseCount == 0)
			{ 
				// unlock the level after the one just won, counted across the planets as the level list counts
				int iLevelWon = GameManager.Instance.CurrentLevel;
				// Level 1 on planet 2, after planets of 5 and 6 levels, gives 12 and unlocks 13.
				for (int i = 0; i < GameManager.Instance.CurrentPlanet; i++)
					iLevelWon += GameManager.Instance.PlanetLevels(i);
				if (iLevelWon + 1 > Stats.Instance.UnlockedLevel())
					Stats.Instance.SetUnlockedLevel(iLevelWon + 1);
				GameObject.Find("GameState").GetComponent<GameState>().SwitchState(GameState.GAME_STATE.STATE_LEVEL_SUMMARY_VICTORY);
			}
		}
	}
}
