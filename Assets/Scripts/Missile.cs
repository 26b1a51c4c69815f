/*
 * Drops a missile in a straight line over FlightTime, starting one screen height above its target.
 * On landing it spawns an explosion at its position and destroys itself and its ground shadow.
 * Launch must run first to start the tween and create the shadow. Update copies the transform into
 * the Sprite and treats the moment no tweens remain on this object as impact.
 */
using UnityEngine;

public class Missile : MonoBehaviour {

	Transform m_Shadow;
	public Transform prefabExplosion;
	public Transform prefabShadow;

	public float FlightTime = 1.0f;

	Sprite m_Sprite;

	// Use this for initialization
	void Start () 
	{
		m_Sprite = this.GetComponent<Sprite>();
	}

	public void Launch(Vector3 target)
	{
		BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Powers/missile_launch"));

		Vector3 startPos = target + new Vector3(0, Screen.height, 0);
		startPos.z = target.z = 5.0f;

		transform.position = startPos;

		// The missile's up axis points from the target back toward the start, straight up the
		// screen.
		Vector3 upVec = (startPos - target).normalized;
		transform.up = upVec;

		iTween.MoveTo(this.gameObject, iTween.Hash("position", target, "time", FlightTime, "easetype", "linear"));

		m_Shadow = Instantiate(prefabShadow) as Transform;
		m_Shadow.GetComponent<Sprite>().position = Scale2D.ScreenToWorldPosition(target);
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_Sprite.position = Scale2D.ScreenToWorldPosition(transform.position);

		if(iTween.Count(this.gameObject) == 0)
		{
			BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Powers/missile_explode"));
			Transform explosion = Instantiate(prefabExplosion) as Transform;
			explosion.GetComponent<Sprite>().position = m_Sprite.position;
			explosion.GetComponent<MissileExplosion>().Explode();
			Destroy(m_Shadow.gameObject);
			Destroy(this.gameObject);
		}
	}
}
