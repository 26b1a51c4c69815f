// Stand-in for the OuyaInput controller framework (its enums are the game's Scripts/Input/OuyaInputTypes.cs).
// Not the plug-in: in place of the device, the host sets the sticks and buttons between frames.
public static class OuyaInput
{
	static float[,] s_Axes = new float[12, 8];
	static bool[,] s_Buttons = new bool[12, 17];
	static int[,] s_ChangeFrames = new int[12, 17];

	public static float GetAxis(OuyaAxis axis, OuyaPlayer player) { return s_Axes[(int)player, (int)axis]; }

	public static bool GetButton(OuyaButton button, OuyaPlayer player) { return s_Buttons[(int)player, (int)button]; }

	// down and up hold only in the frame the button changed
	public static bool GetButtonDown(OuyaButton button, OuyaPlayer player)
	{
		return GetButton(button, player) && s_ChangeFrames[(int)player, (int)button] == UnityEngine.Time.frameCount;
	}

	public static bool GetButtonUp(OuyaButton button, OuyaPlayer player)
	{
		return !GetButton(button, player) && s_ChangeFrames[(int)player, (int)button] == UnityEngine.Time.frameCount;
	}

	// for the host: a stick's axis, from -1 to 1
	public static void SetAxis(OuyaAxis axis, float value, OuyaPlayer player = OuyaPlayer.P01)
	{
		s_Axes[(int)player, (int)axis] = value;
	}

	// for the host: a button held or released, from the next frame on
	public static void SetButton(OuyaButton button, bool held, OuyaPlayer player = OuyaPlayer.P01)
	{
		if (s_Buttons[(int)player, (int)button] != held)
		{
			s_Buttons[(int)player, (int)button] = held;
			s_ChangeFrames[(int)player, (int)button] = UnityEngine.Time.frameCount + 1;
		}
	}

	internal static void Clear()
	{
		s_Axes = new float[12, 8];
		s_Buttons = new bool[12, 17];
		s_ChangeFrames = new int[12, 17];
	}
}
