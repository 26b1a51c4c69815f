/*
 * Plays whole matches through to the victory and defeat summary panels. The tests check the panel
 * stats, the saved stars and progress, the pause through Time.timeScale, and where each panel
 * button leads.
 */
using UnityEngine;
using Xunit;

public class WinLoseTests : Host
{
	[Fact]
	public void CapturingTheLastEnemyBuildingShowsTheVictoryPanelAndNextGoesOn()
	{
		Scene("1-3");
		PlayerPrefs.SetInt("UnlockedLevel", 5);
		// This extra building sets IgnoredByStats, and the panel reports 2 of 3 captured.
		Play(() => Level.Building<BaseBuilding>("Ignored", 1, 240, 60, 10).IgnoredByStats = true);
		MoveCursor(120, 160);
		OuyaInput.SetButton(OuyaButton.RT, true);
		MoveCursor(360, 160);
		OuyaInput.SetButton(OuyaButton.RT, false);
		RunUntil(() => GameObject.Find("SummaryPanel_Victory(Clone)") != null);
		Run(0.1f);

		ScreenVictory victory = Find<ScreenVictory>("SummaryPanel_Victory(Clone)");
		Assert.Equal("Captured: 2 / 3", victory.textCaptured.text);
		// The capture takes between 10 and 19 seconds, which earns only the first star. Only the
		// time star is saved, UnlockedLevel keeps its preset 5, and the game is paused.
		Assert.Matches(@"^Time: 00:1\d / 02:00$", victory.textTime.text);
		Assert.True(victory.starsOn[0].gameObject.active);
		Assert.False(victory.starsOn[1].gameObject.active);
		Assert.Equal(1, PlayerPrefs.GetInt("StarTime0-1", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("StarCaptured0-1", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelReached", 0));
		Assert.Equal(5, PlayerPrefs.GetInt("UnlockedLevel", 0));
		Assert.Equal(0f, Time.timeScale);
		// After 1.7 s the first star is drawn and no "StarBurst1" object remains.
		Run(1.7f);
		Assert.True(victory.starsOn[0].renderer.enabled);
		Assert.Null(GameObject.Find("StarBurst1"));

		// The button at (315, 90) loads "1-3" and sets Time.timeScale back to 1.
		Click(315, 90);
		Run(0.6f);
		Assert.Equal("1-3", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void LosingYourLastBuildingShowsTheDefeatPanelWithRetryAndMap()
	{
		Scene("3dmap");
		// With 4 health, one enemy attack is enough to capture the player's only base, which turns
		// it to team 2.
		Play(() => Find<BaseBuilding>("Yours").iMaxHealth = 4);
		Find<BaseBuilding>("Enemy").LaunchAttack(Find<BaseBuilding>("Yours").transform);
		RunUntil(() => GameObject.Find("SummaryPanel_Defeat(Clone)") != null);
		Assert.Equal(2, Find<BaseBuilding>("Yours").Team());
		Run(0.1f);

		// Retry at (190, 90) returns the base to team 1 and removes the panel without loading
		// another scene, and the state returns to STATE_NONE.
		Click(190, 90);
		Run(0.6f);
		Assert.Equal(1, Find<BaseBuilding>("Yours").Team());
		Assert.Null(GameObject.Find("SummaryPanel_Defeat(Clone)"));
		Assert.Equal(GameState.GAME_STATE.STATE_NONE, GameState.Instance.State());

		Find<BaseBuilding>("Enemy").LaunchAttack(Find<BaseBuilding>("Yours").transform);
		RunUntil(() => GameObject.Find("SummaryPanel_Defeat(Clone)") != null);
		Run(0.1f);
		// Pressing A on a second defeat chooses the map, which loads "3dmap".
		Press(OuyaButton.A);
		Run(0.6f);
		Assert.Equal("3dmap", Application.loadedLevelName);
	}
}
