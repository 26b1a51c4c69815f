/*
 * Drops meteors onto its own position at intervals. Each launch spawns a meteor one screen height
 * above and tweens it linearly down over FlightTime. The next delay is AttackTimer plus a random
 * extra between RandomDelayMin and RandomDelayMax. Time only counts during gameplay.
 */
using UnityEngine;

public class MeteorSpawner : MonoBehaviour
{
	public Transform prefabMeteor = null;
	private Transform m_Meteor;
	public float m_fAttackTick = 0.0f;
	private float m_fAttackTimer = 0.0f;
	public float AttackTimer = 2.0f;
	public float FlightTime = 0.3f;
	public float Range = 200.0f;
	public float RandomDelayMin = 0.0f;
	public float RandomDelayMax = 1.0f;

	// Use this for initialization
	void Start()
	{
		// The spawner is hidden; it only marks the impact point.
		this.renderer.enabled = false;
		ResetLaunchTime();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
			return;

		m_fAttackTick += Time.deltaTime;
		if (m_fAttackTick >= m_fAttackTimer)
		{
			Launch();
		}
	}

	void ResetLaunchTime()
	{
		// With the defaults, 2 + Random.Range(0, 1) puts the next launch between 2 and 3 seconds
		// later.
		m_fAttackTimer = AttackTimer + Random.Range(RandomDelayMin, RandomDelayMax);
	}

	void Launch()
	{
		ResetLaunchTime();
		m_fAttackTick = 0.0f;

		Vector3 vTargetPosition = this.transform.position;
		Vector3 vOffScreenPosition = this.transform.position + new Vector3(0, Screen.height, 0);
		// Both endpoints share z = 5.
		vOffScreenPosition.z = vTargetPosition.z = 5.0f;

		m_Meteor = Instantiate(prefabMeteor) as Transform;
		m_Meteor.position = vOffScreenPosition;

		Vector3 vDirection = (vOffScreenPosition - vTargetPosition).normalized;
		// Turns the spawner's up axis from the impact point toward the starting point.
		this.transform.up = vDirection;

		iTween.MoveTo(m_Meteor.gameObject, iTween.Hash("position", vTargetPosition, "time", FlightTime, "easetype", "linear"));
	}
}
