using UnityEngine;
using Xunit;

public class WinLoseTests : Host
{
	[Fact]
	public void CapturingTheLastEnemyBuildingShowsTheVictoryPanel()
	{
		Play();
		MoveCursor(120, 160);
		OuyaInput.SetButton(OuyaButton.RT, true);
		MoveCursor(360, 160);
		OuyaInput.SetButton(OuyaButton.RT, false);
		Run(8);

		ScreenVictory victory = GameObject.Find("SummaryPanel_Victory(Clone)").GetComponent<ScreenVictory>();
		Assert.Equal("Captured: 2 / 3", victory.textCaptured.text);
		Assert.Matches(@"^Time: 00:1\d / 02:00$", victory.textTime.text);
		Assert.Equal(1, PlayerPrefs.GetInt("StarTime0-1", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("StarCaptured0-1", 0));
		Assert.Equal(0f, Time.timeScale);
	}
}
