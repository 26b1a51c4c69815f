/*
 * Ties two Boss5 instances together through their BaseBuilding components: each frame it sums the
 * health of whichever are still alive, reads the phase from the first survivor, and moves every
 * survivor to the next phase when combined health falls to a threshold.
 */
using UnityEngine;

public class Boss5Manager : MonoBehaviour
{
    public BaseBuilding[]   Bosses;
    public Boss5.BOSS5_PHASE m_CurrentPhase;

    public int      m_TotalHealth;
    public int      Phase2Health    = 250;
    public int      Phase3Health    = 100;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Both slots are read by index, so Bosses needs at least two entries; a destroyed boss
        // compares equal to null.
        if (Bosses[0] == null && Bosses[1] == null)
        {
            return;
        }

        int totalHealth = 0;
        // Because we have 2
        if (Bosses[0] != null)
        {
            m_CurrentPhase = Bosses[0].GetComponent<Boss5>().Phase();
            totalHealth += m_TotalHealth = Bosses[0].Health();
        }
        else
        {
            m_CurrentPhase = Bosses[1].GetComponent<Boss5>().Phase();
        }

        if (Bosses[1] != null)
        {
            totalHealth += m_TotalHealth = Bosses[1].Health();
        }
        // Healths 130 and 120 give 250, which meets Phase2Health and switches to phase two; phase
        // three has no case, so it is final.
        m_TotalHealth = totalHealth;

        switch (m_CurrentPhase)
        {
        case (Boss5.BOSS5_PHASE.PHASE_ONE):   UpdatePhaseOne();  break;
        case (Boss5.BOSS5_PHASE.PHASE_TWO):   UpdatePhaseTwo();  break;
        }
	}

    void UpdatePhaseOne()
    {
        if (m_TotalHealth <= Phase2Health)
        {
            SwitchPhase(Boss5.BOSS5_PHASE.PHASE_TWO);
        }
    }

    void UpdatePhaseTwo()
    {
        if (m_TotalHealth <= Phase3Health)
        {
            SwitchPhase(Boss5.BOSS5_PHASE.PHASE_THREE);
        }
    }

    void SwitchPhase(Boss5.BOSS5_PHASE newPhase)
    {
        if (Bosses[0] != null)
            Bosses[0].GetComponent<Boss5>().SwitchPhase(newPhase);
        if (Bosses[1] != null)
            Bosses[1].GetComponent<Boss5>().SwitchPhase(newPhase);
    }
}
