/*
 * Tests progress tracking in GameManager and LevelList through PlayerPrefs: completing levels,
 * choosing the next scene, the "_PlanetSaved" screen, wrapping after the last planet, debug
 * unlocks and the purchase flow. Each test first calls Manager, which registers scenes, calls Init
 * on the singleton and sets the current planet and level. Only then does it act and assert.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ProgressTests : Host
{
	/// <summary>
	/// Registers every scene the tests expect LoadNextLevel to reach, so each load assertion can
	/// name a known scene.
	/// </summary>
	static GameManager Manager(int iPlanet, int iLevel)
	{
		foreach (string name in new[] { "_PlanetSaved", "3dmap", "1-1", "1-5", "2-1", "3-5" })
		{
			Scene(name);
		}
		GameManager.Instance.Init();
		GameManager.Instance.SetCurrentPlanetdAndLevel(iPlanet, iLevel);
		return GameManager.Instance;
	}

	[Fact]
	public void CompletingALevelUnlocksTheNextAndLoadNextLevelGoesOnAcrossPlanets()
	{
		// Scene names are one-based while indices are zero-based: completing planet 0 level 3
		// records level 4, and the next load goes to planet 0 level 4, "1-5".
		GameManager manager = Manager(0, 3);
		manager.LevelCompleted();
		Assert.Equal(4, PlayerPrefs.GetInt("LevelReached", 0));
		Assert.Equal(4, manager.LevelReached(0));
		manager.LoadNextLevel();
		Assert.Equal("1-5", Application.loadedLevelName);
		Assert.Equal(4, manager.CurrentLevel);

		// Level 7 is the last level of a planet: completing it moves PlanetReached to 1 and leaves
		// planet 1 at level 0. The first load shows "_PlanetSaved", and passing true goes on to
		// "2-1".
		manager.SetCurrentPlanetdAndLevel(0, 7);
		manager.LevelCompleted();
		Assert.Equal(1, manager.PlanetReached());
		Assert.Equal(8, manager.LevelReached(0));
		Assert.Equal(0, manager.LevelReached(1));
		manager.LoadNextLevel();
		Assert.Equal("_PlanetSaved", Application.loadedLevelName);
		manager.LoadNextLevel(true);
		Assert.Equal("2-1", Application.loadedLevelName);
		Assert.Equal(1, manager.CurrentPlanet);
	}

	/// <summary>
	/// The "_PlanetSaved" screen stays up until the game is both purchased and viewed for that
	/// planet and level. Planet 6 level 7 wraps to "3dmap", and a mid-planet level goes straight on
	/// whatever the flags.
	/// </summary>
	[Theory]
	[InlineData(false, true, 0, 7, "_PlanetSaved")]
	[InlineData(true, false, 0, 7, "_PlanetSaved")]
	[InlineData(true, true, 0, 7, "2-1")]
	[InlineData(true, true, 6, 7, "3dmap")]
	[InlineData(false, false, 2, 3, "3-5")]
	public void LoadNextLevelShowsThePlanetSavedScreenTheFirstTimeOrWhileUnpaid(bool bPurchased, bool bViewed, int iPlanet, int iLevel, string expected)
	{
		PlayerPrefs.SetInt("GamePurchased", bPurchased ? 1 : 0);
		// The viewed flag is stored per planet and level, for example "PlanetSavedViewed0-7".
		PlayerPrefs.SetInt("PlanetSavedViewed" + iPlanet + "-" + iLevel, bViewed ? 1 : 0);
		Manager(iPlanet, iLevel).LoadNextLevel();
		Assert.Equal(expected, Application.loadedLevelName);
	}

	[Fact]
	public void TheLevelListKeepsTheFurthestLevelAndWrapsAfterTheLastPlanet()
	{
		// Completing an earlier point after a later one leaves the stored furthest values at
		// planet 2 and level 4, and a planet not yet reached reports level 0.
		GameManager manager = Manager(2, 3);
		manager.LevelCompleted();
		manager.SetCurrentPlanetdAndLevel(1, 0);
		manager.LevelCompleted();
		Assert.Equal(2, PlayerPrefs.GetInt("PlanetReached", 0));
		Assert.Equal(4, PlayerPrefs.GetInt("LevelReached", 0));
		Assert.Equal(0, manager.LevelReached(7));

		LevelList list = manager.GetComponent<LevelList>();
		// From planet 6 level 7, GetNextLevel wraps to "1-1" and resets the planet passed by ref
		// to 0.
		int iPlanet = 6;
		int iLevel = 7;
		Assert.Equal("1-1", list.GetNextLevel(ref iPlanet, ref iLevel));
		Assert.Equal(0, iPlanet);

		// With DebugUnlock on, Init unlocks everything: planet 6, level 7 and 8 levels per planet.
		// With WipeSaves on and DebugUnlock off, Init resets to planet 0.
		list.DebugUnlock = true;
		list.Init();
		Assert.Equal(6, list.UnlockedPlanet);
		Assert.Equal(7, list.UnlockedLevel);
		Assert.Equal(8, list.LevelUnlockedPerPlanet[5]);
		list.WipeSaves = true;
		list.DebugUnlock = false;
		list.Init();
		Assert.Equal(0, list.UnlockedPlanet);
	}

	[Fact]
	public void PurchaseGameAsksTheStoreWhichAnswersUnpaidAndAReceiptUnlocks()
	{
		GameManager manager = Manager(0, 0);
		// The second call is refused while the first request is pending. After two frames the
		// store has logged one request and one cancel, so the game stays unpaid.
		manager.PurchaseGame();
		manager.PurchaseGame();
		Assert.Contains("Attempting to purchase when purchase already requested", Log.ToString());
		Engine.Frame(FrameTime);
		Engine.Frame(FrameTime);
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log.ToString(), "Requesting purchase\\.\\.\\."));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Log.ToString(), "OuyaPurchaseOnCancel"));
		Assert.False(manager.GamePurchased);
		Assert.Equal(0, PlayerPrefs.GetInt("GamePurchased", 0));

		// A receipt with the game's identifier marks it purchased and stores 1, and later purchase
		// attempts are refused.
		manager.OuyaGetReceiptsOnSuccess(new List<OuyaSDK.Receipt> { new OuyaSDK.Receipt { identifier = "coscon-fullgame" } });
		Assert.True(manager.GamePurchased);
		Assert.Equal(1, PlayerPrefs.GetInt("GamePurchased", 0));
		manager.PurchaseGame();
		Assert.Contains("Attempting to purchase the game when it is already purchased!", Log.ToString());
	}
}
