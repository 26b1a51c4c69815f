/*
 * Holds a three-phase state machine: Start enters phase one, Update dispatches to the current
 * phase's update only during gameplay, and the public SwitchPhase and Phase let other code change
 * and read the phase.
 */
using UnityEngine;

public class Boss6 : MonoBehaviour
{
    public enum BOSS6_PHASE
    {
        PHASE_ONE,
        PHASE_TWO,
        PHASE_THREE,
    }
    public float        Range = 30;
    BOSS6_PHASE         m_Phase;

	// Use this for initialization
	void Start ()
    {
        SwitchPhase(BOSS6_PHASE.PHASE_ONE);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Outside gameplay the phase update is skipped entirely.
        if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
        {
            return;
        }

        switch(m_Phase)
        {
            case (BOSS6_PHASE.PHASE_ONE):   UpdatePhaseOne();		break;
            case (BOSS6_PHASE.PHASE_TWO):   UpdatePhaseTwo();		break;
            case (BOSS6_PHASE.PHASE_THREE): UpdatePhaseThree();     break;
        }
	}

    public void SwitchPhase(BOSS6_PHASE newPhase)
    {
        // Set before the entry method runs, so entry code sees the new phase as current.
        m_Phase = newPhase;

        EnterPhase(newPhase);
    }

    void EnterPhase(BOSS6_PHASE newPhase)
    {
        Debug.Log("BOSS6 - Entering phase: " + newPhase);

        switch (newPhase)
        {
            case (BOSS6_PHASE.PHASE_ONE):   EnterPhaseOne();   break;
            case (BOSS6_PHASE.PHASE_TWO):   EnterPhaseTwo();   break;
            case (BOSS6_PHASE.PHASE_THREE): EnterPhaseThree(); break;
        }
    }

    public BOSS6_PHASE Phase()
    {
        return m_Phase;
    }

    public void EnterPhaseOne()
    {
    }

    void UpdatePhaseOne()
    {
    }

    public void EnterPhaseTwo()
    {
    }

    void UpdatePhaseTwo()
    {
    }

    public void EnterPhaseThree()
    {
    }

    void UpdatePhaseThree()
    {
    }
}
