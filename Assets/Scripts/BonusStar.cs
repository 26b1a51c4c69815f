/*
 * Runs a hidden bonus pickup that appears after a random delay, flashes, then vanishes unless
 * captured first. Update works only during gameplay. A single tick counter drives two phases:
 * before activation it counts toward m_fSpawnTime, and after Activate resets it, it counts toward
 * FlashTime and then LifeTime. The star reuses a BaseBuilding for capture: once that building
 * reports team 1, SetCollected hides it and spawns the collect effect.
 */
using UnityEngine;

public class BonusStar : MonoBehaviour
{
	public float MinSpawnTime = 5.0f;
	public float MaxSpawnTime = 10.0f;
	public float LifeTime = 10.0f;
	public float FlashTime = 8.0f;
	/// <summary>
	/// Shared by both phases; Activate zeroes it, so with the defaults the star flashes 8 s and
	/// expires 10 s after appearing.
	/// </summary>
	public float m_fTick;

	public bool Active = false;
	public bool Expired = false;
	public bool Collected = false;

	public float m_fSpawnTime;

	bool m_bFlashing = false;

	public Transform prefabCollectEffect;

	// Use this for initialization
	void Start ()
	{
		// With the defaults the star appears somewhere between 5 and 10 seconds of gameplay.
		m_fSpawnTime = Random.Range(MinSpawnTime, MaxSpawnTime);

		transform.renderer.enabled = false;
		Active = false;
		GetComponent<BaseBuilding>().ShowHealth(false);
		GetComponent<BaseBuilding>().PlayCaptureSound = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
		{
			return;
		}

		if (!Active && !Expired && !Collected)
		{
			m_fTick += Time.deltaTime;
			if (m_fTick >= m_fSpawnTime)
			{
				Activate();
			}
		}

		if (Active && !Expired && !Collected)
		{
			m_fTick += Time.deltaTime;

			// m_bFlashing makes StartFlash fire only once per activation.
			if (m_fTick >= FlashTime && m_bFlashing == false)
			{
				m_bFlashing = true;
				GetComponent<Flash>().StartFlash();
			}

			if (m_fTick >= LifeTime)
			{
				Deactivate();
			}
		}

		// This check runs every gameplay frame, whatever the other flags are.
		if (transform.GetComponent<BaseBuilding>().Team() == 1 && Collected == false)
		{
			SetCollected();
		}
	}

	public void Activate()
	{
		GetComponent<BaseBuilding>().textHealth.renderer.material.color = Color.blue;
		GetComponent<BaseBuilding>().ShowHealth(true);
		// The "House" tag lets Spawner.GetRandomTarget pick this object as a target while it is
		// active.
		tag = "House";
		transform.renderer.enabled = true;
		m_fTick = 0.0f;
		Active = true;
		Expired = false;
		Collected = false;
		GetComponent<BaseBuilding>().enabled = true;
	}

	public void Deactivate()
	{
		GetComponent<BaseBuilding>().ShowHealth(false);
		tag = string.Empty;
		transform.renderer.enabled = false;
		// With Expired true, neither timer block in Update runs again.
		Active = true;
		Expired = true;
		Collected = false;
		GetComponent<BaseBuilding>().enabled = false;
		// Removes the Flash component itself, so later GetComponent<Flash> calls return null.
		Destroy(GetComponent<Flash>());
	}

	public void SetCollected()
	{
		BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/UI/star3"));

		GetComponent<BaseBuilding>().ShowHealth(false);
		tag = "CollectedStar";
		transform.renderer.enabled = false;
		Active = false;
		Expired = false;
		Collected = true;
		GetComponent<BaseBuilding>().enabled = false;

		Transform collectEffect = Instantiate(prefabCollectEffect) as Transform;
		collectEffect.position = transform.position;

		Destroy(GetComponent<Flash>());
	}
}
