// Stand-in for Unity (UnityEngine): Time, Screen, Input, Application, PlayerPrefs and Debug as the game's
// scripts call them. Not Unity: the host's Engine feeds time and input; PlayerPrefs live in memory, Debug.Log
// writes to stderr as the player log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeScale = 1;
		public static int frameCount { get; private set; }
		// Unity's default fixed step, and the game time that the fixed steps have covered
		internal const float fixedDeltaTime = 0.02f;
		internal static float fixedTime;

		internal static void Advance(float unscaledDeltaTime)
		{
			frameCount++;
			realtimeSinceStartup += unscaledDeltaTime;
			deltaTime = unscaledDeltaTime * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = time = fixedTime = realtimeSinceStartup = 0;
			timeScale = 1;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 here; Unity reports the actual screen size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public enum KeyCode
	{
		Space = 32,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}

	// down and up hold only in the frame the button changed
	public static class Input
	{
		internal static bool s_bHeld;
		internal static int s_iChangeFrame;
		internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }

		/// <summary>
		/// Only button 0 is tracked here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_bHeld; }
		public static bool GetMouseButtonDown(int button) { return GetMouseButton(button) && s_iChangeFrame == Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_bHeld && s_iChangeFrame == Time.frameCount; }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.s_iLoadedLevel; } }

		// true from the old scene's teardown to the end of the new one's building
		public static bool isLoadingLevel { get { return Engine.s_bLoadingLevel; } }

		public static string loadedLevelName
		{
			get { return loadedLevel < 0 ? "" : Engine.Scenes[loadedLevel].Key; }
		}

		public static void LoadLevel(int index) { Engine.LoadLevel(index); }

		public static void LoadLevel(string name) { Engine.LoadLevel(Engine.Scenes.FindIndex(s => s.Key == name)); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> s_Ints = new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return s_Ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { s_Ints[key] = value; }

		// kept in memory for the run: nothing to write
		public static void Save() { }

		public static void DeleteAll() { s_Ints.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}
}
