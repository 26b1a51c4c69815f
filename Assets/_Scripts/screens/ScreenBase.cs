/*
 * A state machine for UI screens. SwitchState calls LeaveState, then EnterState, which stores the
 * new state and calls its virtual hook. Update runs the virtual update for the current state. By
 * default, showing becomes active and hiding becomes hidden on the next update, and active and
 * hidden stay put. Start calls Init, which shows the screen.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour
{
	public enum ScreenState
	{
		STATE_SHOWING 	= 0,
		STATE_HIDING	= 1,
		STATE_ACTIVE	= 2,
		STATE_HIDDEN 	= 3,
	}

	public UIButton clickedButton;
 
	public ScreenState m_State;

	// Use this for initialization
	void Start ()
	{
		Init ();
	}

	public void Init()
	{
		Show();
	}

	public bool SwitchState(ScreenState newState)
	{
		if(!LeaveState(m_State))
			return(false);

		if(!EnterState(newState))
			return(false);

		return(true);
	}

	public bool LeaveState(ScreenState oldState)
	{
		// This switches on the current state rather than the argument and has no cases. So leaving
		// never blocks a switch.
		switch(m_State)
		{
		default:
			break;
		}

		bool bRet = true;
		return(bRet);
	}

	public bool EnterState(ScreenState newState)
	{		
		m_State = newState;

		switch(m_State)
		{
		case ScreenState.STATE_SHOWING:
			EnterStateShowing ();
			break;
				
		case ScreenState.STATE_HIDING:
			EnterStateHiding ();
			break;
				
		case ScreenState.STATE_ACTIVE:
			EnterStateActive ();
			break;
				
		case ScreenState.STATE_HIDDEN:
			EnterStateHidden ();
			break;
			
		default:
			break;
				
		}
		
		bool bRet = true;
		return (bRet);
	}

	public virtual void EnterStateShowing()
	{
	}
	
	public virtual void EnterStateHiding()
	{
	}
	
	public virtual void EnterStateActive()
	{
	}
	
	public virtual void EnterStateHidden()
	{
	}

	public virtual void Update()
	{
		UpdateSM ();
	}

	public void UpdateSM()
	{
		// Hidden has no case, so a hidden screen does no per-frame work.
		switch(m_State)
		{
		case ScreenState.STATE_SHOWING:
			UpdateStateShowing();
			break;
			
		case ScreenState.STATE_HIDING:
			UpdateStateHiding();
			break;
			
		case ScreenState.STATE_ACTIVE:
			UpdateStateActive();
			break;
			
		default:
			break;
		}
	}

	/// <summary>
	/// Starts this screen hiding and the other screen showing in the same call.
	/// </summary>
	public virtual void SwitchScreen(ScreenBase newScreen)
	{
		SwitchState(ScreenState.STATE_HIDING);
		newScreen.SwitchState(ScreenState.STATE_SHOWING);
	}

	public virtual void UpdateStateHiding()
	{
		SwitchState(ScreenState.STATE_HIDDEN);
	}
	
	public virtual void UpdateStateShowing()
	{
		SwitchState(ScreenState.STATE_ACTIVE);
	}
	
	public virtual void UpdateStateActive()
	{
	}

	public virtual void Hide()
	{
		SwitchState(ScreenState.STATE_HIDING);
	}
	
	public virtual void Show()
	{
		SwitchState(ScreenState.STATE_SHOWING);
	}

	public virtual void Remove ()
	{
	}
}
