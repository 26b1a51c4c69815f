/*
 * A countdown screen. While active it ticks every Speed seconds and shows frames 1 and 2 on the
 * first two ticks. On the third tick it plays a whistle, sets the level-intro game state, hands
 * over to the ScreenGameplay screen and destroys itself.
 */
using UnityEngine;

public class ScreenCountdown : ScreenBase
{
	public float Speed = 1.0f;
	private float m_fSpeedTick = 0.0f;

	private int m_iCount = 0;

	public Sprite spriteCountdown;

	public Vector3 OffscrenPosition = new Vector3(5000.0f, 0.0f, 0.0f);

	public Vector3 OnscreenPosition = new Vector3(0.0f, 0.0f, 0.0f);

	// Use this for initialization
	void Start ()
	{
		// This Start takes the place of the base Start, so Init is not called. Showing is entered
		// again only if the inspector state already says showing, which moves the sprite onscreen.
		if(m_State == ScreenState.STATE_SHOWING)
			SwitchState(ScreenState.STATE_SHOWING);
	}

	public override void EnterStateShowing ()
	{
		base.EnterStateShowing ();
		this.GetComponent<Sprite>().position = OnscreenPosition;
	}

	public override void EnterStateHidden ()
	{
		this.transform.position = OffscrenPosition;
	}

	public override void EnterStateActive ()
	{
		base.EnterStateActive ();
	}

	public override void Update()
	{
		base.Update ();
	}

	public void Finish()
	{
		BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/UI/whistle"));

		GameState.Instance.SwitchState(GameState.GAME_STATE.STATE_LEVEL_INTRO);
		SwitchScreen(GameObject.Find("ScreenGameplay").GetComponent<ScreenBase>());
		Object.Destroy(this.gameObject);
	}

	public override void UpdateStateActive ()
	{
		m_fSpeedTick += Time.deltaTime;

		if(m_fSpeedTick >= Speed)
		{
			m_iCount ++;
			m_fSpeedTick = 0.0f;

			if(m_iCount < 3)
			{
				spriteCountdown.SetFrame(m_iCount);
			}
			else
			{
				Finish();
			}
		}
	}
}
