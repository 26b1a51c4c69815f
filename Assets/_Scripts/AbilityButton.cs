/*
 * Base for ability buttons. Each frame, once unlocked, it counts down the cooldown, shows stored
 * energy on a six-segment ring, and sets the enabled or disabled material. It is enabled when
 * energy covers EnergyToActivate and the cooldown has run out. Subclasses override ActivateAbility
 * and Cancel.
 */
using UnityEngine;

public class AbilityButton : MonoBehaviour {

	public Material MaterialEnabled;
	public Material MaterialDisabled;
	public bool PowerUnlocked = true;
	public float Cooldown = 10.0f;
	public int EnergyToActivate = 20;

	bool m_bEnabled = false;
	protected Stats m_Stats;
	protected Controls m_Controls;
	public  float m_fCoolDownTick;

	public Sprite PowerRingSprite;
	public Sprite PowerIcon;
	public Sprite GlowRingSprite;

	float m_EnergyPerSegment;

	// Use this for initialization
	void Start () 
	{
		// Energy per ring segment. With EnergyToActivate 20, each of the six segments is about
		// 3.33 energy.
		m_EnergyPerSegment = EnergyToActivate / 6.0f;

		// find controls
		m_Controls = GameObject.Find ("Background").GetComponent<Controls>();

		// find stats
		m_Stats = Stats.Instance;

		// start off disabled because there's no energy and we're in intro state
		SetEnabled (false);

		if(PowerIcon != null)
			PowerIcon.gameObject.active = PowerUnlocked;

		SetGlowVisible(false);
	}

	public void CheckIfEnabled()
	{
		bool bFlag = m_Stats.Energy() >= EnergyToActivate;
		bool bCool = m_fCoolDownTick <= 0;
		// The frame counts filled segments, capped at 6 so extra energy still shows a full ring.
		// For example, 12 energy with cost 20 gives 12 / 3.33, which is frame 3.
		int iFrame = (int)(m_Stats.Energy() / m_EnergyPerSegment);
		if(iFrame > 6)
			iFrame = 6;

		PowerRingSprite.SetFrame(iFrame);

		SetEnabled (bFlag && bCool);
	}

	// Update is called once per frame
	void Update ()
	{
		if(PowerUnlocked == false)
			return;

		if(m_fCoolDownTick > 0)
		{
			m_fCoolDownTick -= Time.deltaTime;
		}

		CheckIfEnabled();
	}

	public bool Enabled()
	{
		return(m_bEnabled);
	}

	public void SetEnabled(bool bFlag)
	{
		// Returning on no change means the material is swapped only when the state flips.
		if(bFlag == m_bEnabled)
			return;

		m_bEnabled = bFlag;

		if(m_bEnabled)
			this.renderer.sharedMaterial = MaterialEnabled;
		else
			this.renderer.sharedMaterial = MaterialDisabled;
	}

	public void StartCooldown()
	{
		m_fCoolDownTick = Cooldown;
		SetEnabled(false);
	}

	public virtual void ActivateAbility()
	{

	}

	public virtual void Cancel()
	{
		CheckIfEnabled();
	}

	public void SetGlowVisible(bool bFlag)
	{
		GlowRingSprite.gameObject.active = bFlag;
	}
}
