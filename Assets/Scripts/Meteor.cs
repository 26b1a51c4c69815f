/*
 * A meteor sprite with a random spin that explodes once no iTween remains on it, that is, when the
 * move started by MeteorSpawner ends.
 */
using UnityEngine;

public class Meteor : MonoBehaviour
{
	public Transform prefabMeteorExplosion = null;

	// Use this for initialization
	void Start()
	{
		transform.RotateAroundLocal(new Vector3(0.0f, 0.0f, 1.0f), Random.Range(0.0f, 359.0f));
	}
	
	// Update is called once per frame
	void Update()
	{
		if (iTween.Count(gameObject) == 0)
		{
			Explode();
		}
	}

	void Explode()
	{	
		BDAudioManager.Instance.PlaySound((AudioClip) Resources.Load("Audio/FX/Attacks/attack_meteor"), 0.15f);
		Transform pFlash = Instantiate(prefabMeteorExplosion) as Transform;
		// The explosion sprite is placed at this meteor's position converted by Scale2D, and then
		// the meteor is removed.
		pFlash.GetComponent<Sprite>().position = Scale2D.ScreenToWorldPosition(transform.position);
		pFlash.GetComponent<MissileExplosion>().Explode();
		Destroy(gameObject);
	}
}
