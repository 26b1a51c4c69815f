/*
 * Plays the intro tutorial of level "1-1" in a scene built in code. A text panel, a finger hint
 * and a second base appear stage by stage. Pressing O moves past the text stages, and only the
 * taught drag moves past the attack stages.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : Host
{
	/// <summary>
	/// Drags from one screen point to another with RT held, then runs 0.1 s so the release is
	/// handled.
	/// </summary>
	static void Attack(float fromX, float fromY, float toX, float toY)
	{
		MoveCursor(fromX, fromY);
		OuyaInput.SetButton(OuyaButton.RT, true);
		MoveCursor(toX, toY);
		OuyaInput.SetButton(OuyaButton.RT, false);
		Run(0.1f);
	}

	[Fact]
	public void TheFirstLevelTeachesAnAttackThenOneFromBothBases()
	{
		// The enemy gets 40 health and the countdown screen starts hidden. The finger's three
		// points match the two drags the tutorial asks for.
		Load("1-1", () =>
		{
			Level.Build();
			Find<GamePlay>("Background").Level = 0;
			Find<BaseBuilding>("Enemy").iMaxHealth = 40;
			Find<ScreenCountdown>("ScreenCountdown").m_State = ScreenBase.ScreenState.STATE_HIDDEN;
			Level.Building<BaseBuilding>("SecondBase", 1, 120, 80, 10);
			TextPanel panel = Level.Make("TextPanel", 240, 260, 100, typeof(TextPanel)).GetComponent<TextPanel>();
			panel.textMesh = Level.Text("Text", panel.transform);
			panel.textDots = Level.Text("Dots", panel.transform);
			panel.textDots.gameObject.AddComponent<Flash>();
			panel.Text = new[] { "Welcome", "Attack", "Well done", "Both bases" };
			panel.IgnoreTouches = true;
			TutorialFinger finger = Level.Make("TutorialFinger", 120, 160, 20, typeof(Sprite), typeof(TutorialFinger)).GetComponent<TutorialFinger>();
			finger.selectionPoint1 = new Vector3(120, 160, 0);
			finger.selectionPoint2 = new Vector3(360, 160, 0);
			finger.selectionPoint3 = new Vector3(120, 80, 0);
			GameObject.Find("Background").AddComponent<IntroTutorial>().SecondBase = GameObject.Find("SecondBase").transform;
		});
		IntroTutorial tutorial = Find<IntroTutorial>("Background");
		TextPanel panel = Find<TextPanel>("TextPanel");
		GameObject finger = GameObject.Find("TutorialFinger");
		// At the welcome stage the second base is parked far off screen and the finger is hidden.
		Run(1.1f);
		Assert.True(Find<BaseBuilding>("SecondBase").transform.position.x > 10000);
		Assert.False(finger.renderer.enabled);

		Press(OuyaButton.O);
		Assert.Equal(1, tutorial.TutorialStage());
		Assert.Equal("Attack", panel.textMesh.text);
		Assert.True(finger.renderer.enabled);
		Assert.Equal(GameState.GAME_STATE.STATE_GAMEPLAY, GameState.Instance.State());
		// After 2.5 s a single tween is moving the finger from its first point toward its second,
		// so its x lies between them.
		Run(2.5f);
		Assert.Equal(1, iTween.Count(finger));
		Assert.InRange(finger.GetComponent<Sprite>().position.x, 121, 240);

		Attack(120, 160, 360, 160);
		Assert.Equal(2, tutorial.TutorialStage());
		Assert.Equal("Well done", panel.textMesh.text);
		Assert.True(panel.textDots.renderer.enabled);
		Assert.False(finger.renderer.enabled);

		Press(OuyaButton.O);
		Assert.Equal(3, tutorial.TutorialStage());
		// Stage 3 moves the second base to the finger's third point, converted to world space by
		// Scale2D.
		Assert.Equal(Scale2D.WorldPosition(new Vector3(120, 80, 0)), Find<BaseBuilding>("SecondBase").transform.position);
		// Attacking from one base only, in either direction, sends no troops and keeps stage 3.
		Run(6);
		Assert.Equal(0, Count("Troop"));
		Attack(120, 160, 360, 160);
		Attack(120, 80, 120, 160);
		Assert.Equal(0, Count("Troop"));
		Assert.Equal(3, tutorial.TutorialStage());

		// Holding RT over the first base and then dragging from the second selects both, which
		// sends troops and ends the tutorial. The panel is removed one tick later.
		MoveCursor(120, 160);
		OuyaInput.SetButton(OuyaButton.RT, true);
		Attack(120, 80, 360, 160);
		Assert.Equal(4, tutorial.TutorialStage());
		Assert.True(Count("Troop") > 0);
		Run(0.1f);
		Assert.Null(GameObject.Find("TextPanel"));
	}
}
