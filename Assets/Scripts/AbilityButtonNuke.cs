using UnityEngine;

public class AbilityButtonNuke : AbilityButton {

	public override void ActivateAbility ()
	{
		// The state is read before any cancel, so the same-ability check below tests the state
		// from when the button was pressed.
		Controls.CONTROL_STATE eState = m_Controls.State();

		// check if we are in another ability, if so, cancel it
		if(eState != Controls.CONTROL_STATE.STATE_NORMAL)
		{
			m_Controls.CancelCurrentAbility();
		}

		// check if we are already in this ability state, if so return (we shouldn't even
		// be here. 
		if(eState == Controls.CONTROL_STATE.STATE_ABILITY_NUKE)
			return;

		// Fire our ability, Change our state
		m_Stats.ModifyEnergy(-EnergyToActivate);
		m_Controls.SetAbilityButton(this);
		m_Controls.SwitchState(Controls.CONTROL_STATE.STATE_ABILITY_NUKE);
	}

	public override void Cancel ()
	{
		base.Cancel();
	}
}
