using UnityEngine;

// The game is laid out on a 480x320 screen: these map that space to the real screen and back.
public static class Scale2D
{
	public const float Width = 480.0f;
	public const float Height = 320.0f;

	// the world position of a 480x320 point
	public static Vector3 WorldPosition(Vector3 v)
	{
		// On a 960x640 screen, (240,160) becomes (480,320). z passes through unchanged.
		return new Vector3(v.x * Screen.width / Width, v.y * Screen.height / Height, v.z);
	}

	// a world position back into 480x320 space
	public static Vector3 ScreenToWorldPosition(Vector3 p)
	{
		// This is the inverse of WorldPosition: (480,320) on 960x640 gives back (240,160).
		return new Vector3(p.x * Width / Screen.width, p.y * Height / Screen.height, p.z);
	}

	// an offset or size scaled the same way, without moving it
	public static Vector3 Scale(Vector3 v)
	{
		return WorldPosition(v);
	}
}
