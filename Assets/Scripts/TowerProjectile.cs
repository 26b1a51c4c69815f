/*
 * A projectile that homes in on a troop. SetTarget must be called before its first Update or it
 * removes itself. Each frame it moves toward the target sprite at Speed units per second and kills
 * the troop once within Range, comparing positions with z forced to 1. If the target is gone, it
 * removes itself.
 */
using UnityEngine;

public class TowerProjectile : MonoBehaviour
{
	public float Speed = 5.0f;
	public float Range = 30.0f;
	private Transform m_Target;
	private Sprite m_Sprite;
	private Sprite m_TargetSprite;

	// Use this for initialization
	void Start()
	{
		m_Sprite = GetComponent<Sprite>();
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_Target == null)
		{
			Destroy(gameObject);
			return;
		}

		Vector3 vTargetPosition = m_TargetSprite.position;
		vTargetPosition.z = 1.0f;

		Vector3 vMyPosition = m_Sprite.position;
		vMyPosition.z = 1.0f;

		// The direction includes the z difference, while the hit test ignores z.
		Vector3 vDir = (m_TargetSprite.position - m_Sprite.position).normalized;
		m_Sprite.position += vDir * Speed * Time.deltaTime;

		if (Vector3.Distance(vTargetPosition, vMyPosition) <= Range)
		{
			m_Target.GetComponent<Troop>().Kill();
			Destroy(gameObject);
		}
	}

	public void SetTarget(Transform target)
	{
		m_Target = target;
		m_TargetSprite = m_Target.GetComponent<Sprite>();
	}
}
