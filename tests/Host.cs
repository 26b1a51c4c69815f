using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// the stand-ins' state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The host's part, as the engine would play it: scenes built in code, input fed to the stand-ins, frames
// run. Positions are in the game's 480x320 space. Each test starts from Engine.Reset.
public abstract class Host
{
	public const float FrameTime = 1.0f / 30.0f;

	// the game's Debug.Log lines
	protected readonly StringWriter Log = new StringWriter();

	protected Host()
	{
		Engine.Reset();
		// The game's Debug.Log output is read back from Log, for example the purchase messages.
		Console.SetError(Log);
	}

	protected static void Scene(string name, Action build = null)
	{
		// A null build loads an empty scene, enough for asserts on Application.loadedLevelName.
		Engine.Scenes.Add(new KeyValuePair<string, Action>(name, build));
	}

	protected static void Load(string name, Action build)
	{
		Scene(name, build);
		Application.LoadLevel(name);
	}

	// a level scene, run through its countdown into gameplay
	protected static void Play(Action extra = null)
	{
		Load("1-2", () => { Level.Build(); if (extra != null) extra(); });
		Run(3.1f);
	}

	protected static void Run(float seconds)
	{
		// Whole frames run while i is below seconds / FrameTime, so a fraction rounds up:
		// Run(0.15f) is 5 frames.
		for (int i = 0; i < seconds / FrameTime; i++)
		{
			Engine.Frame(FrameTime);
		}
	}

	protected static void RunUntil(System.Func<bool> condition, float seconds = 30)
	{
		// The default 30 s caps the wait; the assert fails if the condition never held.
		for (int i = 0; i < seconds / FrameTime && !condition(); i++)
		{
			Engine.Frame(FrameTime);
		}
		Assert.True(condition());
	}

	protected static void Click(float x, float y)
	{
		// Press and release go on separate frames, at the world point Scale2D gives for the
		// game-space point.
		Engine.Mouse(Scale2D.WorldPosition(new Vector3(x, y, 0)), true);
		Engine.Frame(FrameTime);
		Engine.Mouse(Scale2D.WorldPosition(new Vector3(x, y, 0)), false);
		Engine.Frame(FrameTime);
	}

	protected static void Press(OuyaButton button)
	{
		OuyaInput.SetButton(button, true);
		Engine.Frame(FrameTime);
		OuyaInput.SetButton(button, false);
		Engine.Frame(FrameTime);
	}

	protected static void MoveCursor(float x, float y)
	{
		// The cap is 2000 frames, about 67 s. Nothing fails if the cursor never arrives, so the
		// asserts that follow must catch it.
		for (int i = 0; i < 2000 && !Level.MoveCursor(new Vector3(x, y, 0)); i++)
		{
			Engine.Frame(FrameTime);
		}
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static GameObject Child(string name, Transform parent, float x, float y, params Type[] components)
	{
		GameObject child = Level.Make(name, x, y, 30, components);
		// The child is placed in world space first, then parented.
		child.transform.parent = parent;
		return child;
	}

	// the level's missile explosion
	protected static Transform Explosion
	{
		get { return Find<Controls>("Background").prefabMissile.GetComponent<Missile>().prefabExplosion; }
	}

	// troops of a team standing at a point: launched at the enemy's building, but not for a minute
	protected static void Troops(int count, int team, float x, float y)
	{
		for (int i = 0; i < count; i++)
		{
			Transform troop = (Transform)UnityEngine.Object.Instantiate(Find<BaseBuilding>("Yours").prefabTroop);
			troop.GetComponent<Sprite>().position = new Vector3(x, y, 0);
			troop.GetComponent<Troop>().Launch(Find<BaseBuilding>("Enemy").transform, 60, new Vector3(0, 0, 0));
			troop.GetComponent<Troop>().SetTeam(team);
		}
	}

	protected static int Count(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag).Length;
	}

	protected static int TroopsOf(int team)
	{
		// Only tagged troops are counted, split by their current team.
		return Array.FindAll(GameObject.FindGameObjectsWithTag("Troop"), t => t.GetComponent<Troop>().Team() == team).Length;
	}
}
