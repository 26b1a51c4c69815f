using UnityEngine;

public class LevelList : MonoBehaviour
{
	public string[] LevelNames;
	public int[] LevelsPerPlanet;
	public int[] LevelUnlockedPerPlanet;
	public int UnlockedPlanet;
	public int UnlockedLevel;

	// DEBUG
	public bool DebugUnlock = false;

	public bool WipeSaves = false;

	public void Init()
	{
		if (WipeSaves)
		{
			// Deletes every PlayerPrefs key, including EasyMode and GamePurchased, not just
			// progress.
			PlayerPrefs.DeleteAll();
		}

		UnlockedPlanet = PlayerPrefs.GetInt("PlanetReached", 0);
		UnlockedLevel = PlayerPrefs.GetInt("LevelReached", 0);

		// debug unlock everything
		if (DebugUnlock)
		{
			// The debug unlock is not written to prefs.
			UnlockedPlanet = LevelsPerPlanet.Length - 1;
			UnlockedLevel = LevelsPerPlanet[UnlockedPlanet] - 1;
		}

		// Planets before the reached one are fully unlocked, and later entries keep their
		// serialized values. The array needs at least UnlockedPlanet+1 entries.
		for (int i=0; i<=UnlockedPlanet; i++)
		{
			if (i == UnlockedPlanet)
			{
				LevelUnlockedPerPlanet[i] = UnlockedLevel; // note we don't +1 here as unlocked level is the level we are currently on!
			}
			else
			{
				LevelUnlockedPerPlanet[i] = LevelsPerPlanet[i];
			}
		}
	}

	public string GetLevelName(int iPlanet, int iLevel)
	{
		// Flat index, for example: with LevelsPerPlanet {8,8,8}, planet 2 level 3 gives 8+8+3=19.
		int iIndexIntoArray = 0; // add up levels per planets
		for (int i=0; i<iPlanet; i++)
		{
			iIndexIntoArray += LevelsPerPlanet[i];
		}
		iIndexIntoArray += iLevel; // pick the level

		return LevelNames[iIndexIntoArray];
	}

	// used by the levelmanager!
	public void LevelCompleted(int CurrentPlanet, int CurrentLevel)
	{
		// what level do we get when the current level is completed?
		int iNextPlanet = CurrentPlanet;
		int iNextLevel = CurrentLevel;
		GetNextLevel(ref iNextPlanet, ref iNextLevel);
		
		// Progress only moves forward, so replaying an earlier level never lowers it. These values
		// are not saved here.
		if (iNextPlanet > UnlockedPlanet)
		{
			PlayerPrefs.SetInt("PlanetReached", iNextPlanet);
			PlayerPrefs.SetInt("LevelReached", iNextLevel);
			UnlockedPlanet = iNextPlanet;
			UnlockedLevel = iNextLevel;
		}
		else if (iNextPlanet == UnlockedPlanet)
		{
			if (iNextLevel > UnlockedLevel)
			{
				UnlockedLevel = iNextLevel;
				PlayerPrefs.SetInt("LevelReached", iNextLevel);
			}
		}

		// update the local level list data
		if (CurrentLevel+1 > LevelUnlockedPerPlanet[CurrentPlanet])
		{
			LevelUnlockedPerPlanet[CurrentPlanet] = CurrentLevel + 1;
		}
	}

	public int LevelReached(int iPlanet)
	{
		// Returns 0 without touching the array.
		if (iPlanet == 7) // bonus level
		{
			return 0;
		}
		return LevelUnlockedPerPlanet[iPlanet];
	}

	public string GetNextLevel(ref int iCurrentPlanet, ref int iCurrentLevel)
	{
		// After the last level of the last planet this wraps to (0,0). For example, with three
		// planets, planet 2's last level gives planet 0, level 0.
		if (iCurrentLevel + 1 == LevelsPerPlanet[iCurrentPlanet])
		{
			iCurrentLevel = 0;
			iCurrentPlanet++;
			if (iCurrentPlanet == LevelsPerPlanet.Length)
			{
				// we were on the final planet, wrap around
				iCurrentLevel = 0;
				iCurrentPlanet = 0;
			}
		}
		else
		{
			iCurrentLevel++;
		}
		
		return GetLevelName(iCurrentPlanet, iCurrentLevel);
	}
}
