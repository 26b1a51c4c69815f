/*
 * Registers Level.Build as scene "1-2" and loads it. It then advances the engine in fixed 1/30 s
 * frames until a victory or defeat summary panel exists or game time reaches 120 s. Once a second
 * a report prints each building's team and health and the energy, and a three-step counter drives
 * the controller input between frames. After the loop one more frame runs, then the result is
 * printed, with time, captures and stars on a victory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Starts the game as Unity would start a level, then plays it with the controller: through the countdown,
// the cursor onto your building, RT held, the cursor onto the enemy's, RT released, until the level ends.
public static class Program
{
	const float FrameTime = 1.0f / 30.0f;

	public static void Main()
	{
		Engine.Scenes.Add(new KeyValuePair<string, Action>("1-2", Level.Build));
		Application.LoadLevel("1-2");
		GameState state = GameState.Instance;
		Vector3 yours = GameObject.Find("Yours").GetComponent<Sprite>().position;
		Vector3 enemy = GameObject.Find("Enemy").GetComponent<Sprite>().position;

		int iStep = 0;
		float fNextReport = 0.0f;
		while (GameObject.Find("SummaryPanel_Victory(Clone)") == null && GameObject.Find("SummaryPanel_Defeat(Clone)") == null && Time.time < 120.0f)
		{
			Engine.Frame(FrameTime);
			// Reports fall due at t = 0, 1, 2 … s, each on the first frame at or past that time.
			if (Time.time >= fNextReport)
			{
				fNextReport += 1.0f;
				Report();
			}

			// The else-if chain advances at most one step per frame. After step 3 nothing steers,
			// because the last MoveCursor call already set both axes to 0 when it returned true.
			if (iStep == 0 && state.State() == GameState.GAME_STATE.STATE_GAMEPLAY)
			{
				iStep = 1;
			}
			else if (iStep == 1 && Level.MoveCursor(yours))
			{
				OuyaInput.SetButton(OuyaButton.RT, true);
				iStep = 2;
			}
			else if (iStep == 2 && Level.MoveCursor(enemy))
			{
				OuyaInput.SetButton(OuyaButton.RT, false);
				iStep = 3;
			}
		}

		Engine.Frame(FrameTime);
		GameObject panel = GameObject.Find("SummaryPanel_Victory(Clone)") ?? GameObject.Find("SummaryPanel_Defeat(Clone)");
		Console.WriteLine(panel == null ? "The level did not end" : panel.name);
		if (panel != null && panel.GetComponent<ScreenVictory>() != null)
		{
			ScreenVictory victory = panel.GetComponent<ScreenVictory>();
			Console.WriteLine(victory.textTime.text);
			Console.WriteLine(victory.textCaptured.text);
			Console.WriteLine("Stars: " + Array.FindAll(victory.starsOn, star => star.gameObject.active).Length + " / 3");
		}
	}

	static void Report()
	{
		string line = "t=" + Time.time.ToString("0") + "s";
		foreach (GameObject house in GameObject.FindGameObjectsWithTag("House"))
		{
			BaseBuilding building = house.GetComponent<BaseBuilding>();
			line += "  " + house.name + ": team " + building.Team() + " health " + building.Health();
		}
		Console.WriteLine(line + "  energy " + Stats.Instance.Energy());
	}
}
