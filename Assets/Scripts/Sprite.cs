using UnityEngine;

// A sprite sheet: its frames laid out left to right on the material, positioned in 480x320 space
[RequireComponent(typeof(MeshRenderer))]
public class Sprite : MonoBehaviour
{
	public int Frames = 1;
	public bool PlayOnStart = false;
	public float FrameTime = 0.033f;

	public bool PlayForwards = true;
	public int CurrentFrame = 0;

	int m_iLowFrame;
	int m_iHighFrame;
	float m_fFrameTime;
	float m_fTick;
	bool m_bAnimating = false;
	bool m_bFinished = false;
	float m_fPreviousTimeSinceStart;

	public Vector3 position
	{
		get
		{
			return Scale2D.ScreenToWorldPosition(transform.position);
		}
		set
		{
			transform.position = Scale2D.WorldPosition(value);
		}
	}

	void Start()
	{
		if (PlayOnStart)
		{
			PlayAnimation(0, Frames - 1, FrameTime);
		}
	}

	// Steps on real time, so the summary panels animate while the game is paused
	void Update()
	{
		if (!m_bAnimating)
		{
			return;
		}

		m_fTick += Time.realtimeSinceStartup - m_fPreviousTimeSinceStart;
		m_fPreviousTimeSinceStart = Time.realtimeSinceStartup;

		// Catches up on several frames after a long hitch. At the end frame it stops and holds
		// that frame, and AnimationFinished reports true.
		while (m_bAnimating && m_fTick >= m_fFrameTime)
		{
			m_fTick -= m_fFrameTime;

			// Direction is read at every step, so flipping PlayForwards mid-animation reverses
			// playback; Boss4 does this at each waypoint.
			if (PlayForwards ? CurrentFrame >= m_iHighFrame : CurrentFrame <= m_iLowFrame)
			{
				m_bAnimating = false;
				m_bFinished = true;
			}
			else
			{
				SetFrame(CurrentFrame + (PlayForwards ? 1 : -1));
			}
		}
	}

	public void SetFrame(int iFrame)
	{
		CurrentFrame = iFrame;
		// Frame i starts at u = i / Frames. For example, with 8 frames, frame 2 is at offset 0.25.
		renderer.material.mainTextureOffset = new Vector2((float)iFrame / Frames, 0);
	}

	// steps from iStart, upward while PlayForwards is set and downward while it isn't, bMirror flips it
	public void PlayAnimation(int iStart, int iEnd, float fFrameTime, bool bMirror = false)
	{
		m_iLowFrame = Mathf.Min(iStart, iEnd);
		m_iHighFrame = Mathf.Max(iStart, iEnd);
		m_fFrameTime = fFrameTime;
		m_fTick = 0.0f;
		// Resets the time baseline so time elapsed before this call isn't counted as animation
		// time.
		m_fPreviousTimeSinceStart = Time.realtimeSinceStartup;
		m_bAnimating = true;
		m_bFinished = false;

		Vector3 scale = transform.localScale;
		scale.x = bMirror ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
		transform.localScale = scale;

		SetFrame(iStart);
	}

	public bool Animating()
	{
		return m_bAnimating;
	}

	public bool AnimationFinished()
	{
		return m_bFinished;
	}
}
