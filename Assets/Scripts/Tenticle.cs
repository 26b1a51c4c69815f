/*
 * A tentacle that attacks on a timer during gameplay. Every AttackTimer seconds it plays frames 0
 * to 39 and takes a snapshot of all Troop-tagged objects. During frames 8 to 23 it sweeps troops
 * at or above it, and during frames 24 to 33 troops below it. Any troop within Range of a point 8
 * units below the sprite is killed.
 */
using UnityEngine;

public class Tenticle : MonoBehaviour
{
	public float m_fAttackTick = 0.0f;
	public float AttackTimer = 2.0f;
	public float Range = 200.0f;

	private Sprite m_Sprite;
	private GameObject[] m_Troops;

	// Use this for initialization
	void Start()
	{
		m_Sprite = GetComponent<Sprite>();
	}

	// Update is called once per frame
	void Update()
	{
		if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
			return;

		m_fAttackTick += Time.deltaTime;
		if (m_fAttackTick >= AttackTimer)
		{
			BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Attacks/attack_tentacle"));
			// The troop list is taken once per attack; troops destroyed since then are skipped by
			// the null check in Attack.
			m_Troops = GameObject.FindGameObjectsWithTag("Troop");
			m_fAttackTick = 0.0f;
			m_Sprite.PlayAnimation(0, 39, 0.033f);
		}

		// Attack runs on every frame in those ranges, so a snapshotted troop that moves into range
		// mid-sweep is also killed.
		if (m_Sprite.Animating() && !m_Sprite.AnimationFinished())
		{
			bool bFound = false;
			bool bTop = false;
			if (m_Sprite.CurrentFrame >= 8
				&& m_Sprite.CurrentFrame <= 23)
			{
				bFound = true;
				bTop = true;
			}
			else if (m_Sprite.CurrentFrame >= 24
				     && m_Sprite.CurrentFrame <= 33)
			{
				bFound = true;
				bTop = false;
			}

			if (bFound)
			{
				Attack(bTop);
			}
		}

	}

	public void Attack(bool bTop)
	{
		Vector3 pos = m_Sprite.position - new Vector3(0, 8, 0); // offset the tenctile's height

		foreach (GameObject Object in m_Troops)
		{
			if (Object != null)
			{
				Troop troop = Object.GetComponent<Troop>();
				Vector3 position = troop.GetComponent<Sprite>().position;

				if (bTop)
				{
					// The above-or-below split uses the sprite's own height, while the distance
					// test uses the lowered point.
					if (position.y < m_Sprite.position.y)
						continue;
				}
				else
				{
					if (position.y >= m_Sprite.position.y)
						continue;
				}

				
				if (Vector3.Distance(position, pos) <= Range)
				{
					troop.Kill();
				}
			}
		}
	}
}
