using UnityEngine;

/// <summary>
/// Sends SpawnCount troops from this point at Target, or at a random house owned by another team,
/// then destroys itself once the last row has had time to move off.
/// </summary>
public class Spawner : MonoBehaviour
{
	public Transform prefabTroop;
	public Transform Target;
	public int Team = 2;
	public int SpawnCount = 20;

	public bool FlaggedForDestroy = false; // destroy when troops have moved away from spawn
	public float DestroyDelay;

	// Use this for initialization
	void Start ()
	{
		if (Target != null)
		{
			Spawn(Target, SpawnCount);
		}
		else
		{
			Spawn(GetRandomTarget(), SpawnCount);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
		{
			return;
		}

		// The countdown only runs during gameplay, so time spent paused doesn't count toward
		// destruction.
		if (FlaggedForDestroy)
		{
			DestroyDelay -= Time.deltaTime;
			if (DestroyDelay <= 0)
			{
				Destroy(gameObject);
			}
		}
	}

	Transform GetRandomTarget()
	{
		GameObject[] houses = GameObject.FindGameObjectsWithTag("House");

		var validHouses = new System.Collections.Generic.List<GameObject>();

		foreach (var houseObj in houses)
		{
			var house = houseObj.GetComponent<BaseBuilding>();
			// Team 0 houses are skipped, along with our own.
			if (house.Team() != 0 && // house is owned by someone
			    house.Team() != Team)// that is NOT on my team
			{
				validHouses.Add(houseObj);
			}
		}

		if (validHouses.Count == 0)
		{
			return null;
		}

		return validHouses[Random.Range(0, validHouses.Count)].transform;
	}

	void Spawn(Transform newTarget, int iCount)
	{
		// With no enemy house to attack, nothing spawns and the spawner removes itself after
		// whatever DestroyDelay it already holds.
		if (newTarget == null)
		{
			FlaggedForDestroy = true;
			return;
		}

		BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Bosses/4/molehill"), 0.5f);

		float fLaunchTime = 0.0f;

		Vector3 vPos = Scale2D.ScreenToWorldPosition(transform.position);

		// generic vector to target
		Vector3 vTowardsTarget = newTarget.position - transform.position;

		// rotate it 90 degrees about the z axis
		vTowardsTarget = Quaternion.Euler(0, 0, 90) * vTowardsTarget;
		vTowardsTarget.Normalize();

		// Troops go out in rows of three (centre, left, right), with the sides 10 units off along
		// the perpendicular. For example, 20 troops make 6 full rows and a 2-troop row, and
		// fLaunchTime ends at 1.8, so DestroyDelay becomes 3.3.
		int iSpread = 0;
		int iSpacingMultiples = 0;
		for (int i=0; i<iCount; i++)
		{
			Transform troop = Instantiate(prefabTroop) as Transform;
			Troop t = troop.GetComponent<Troop>();

			Vector3 vOffset = vTowardsTarget * 10.0f;
			switch (iSpread)
			{
			case 0:
				// centered
				vOffset = new Vector3(0, 0, 0);
				break;

			case 1:
				// left
				vOffset = -vOffset;
				break;

			case 2:
				// right
				break;
			}
			t.GetComponent<Sprite>().position = vPos + vOffset;

			float fLaunchTimeOffset = 0.0f;
			if (iSpread == 1 || iSpread == 2)
			{
				// Side troops leave 0.15s after the centre one, and each row leaves 0.3s after the
				// previous row.
				fLaunchTimeOffset += 0.15f;
			}

			t.Launch(newTarget, fLaunchTime + fLaunchTimeOffset, vOffset);
			t.SetTeam(Team);
			iSpread++;
			if (iSpread == 3)
			{
				// move to the next line
				iSpread = 0;
				iSpacingMultiples++;
				fLaunchTime += 0.3f;
			}
		}

		// Flag for destroy
		DestroyDelay = fLaunchTime + 1.5f;
		FlaggedForDestroy = true;
	}
}
