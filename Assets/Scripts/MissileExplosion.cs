/*
 * Kills each Troop within Range of the explosion when Explode is called, ignoring z. It destroys
 * itself once its sprite animation ends.
 */
using UnityEngine;

public class MissileExplosion : MonoBehaviour {
	
	Sprite m_Sprite;
	public float Range = 64.0f;

	// Use this for initialization
	void Awake () 
	{
		// Awake runs during Instantiate, so the sprite is cached before the spawner calls Explode.
		m_Sprite = this.GetComponent<Sprite>();
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if(m_Sprite.AnimationFinished())
		{
			Destroy(this.gameObject);
		}
	}

	public void Explode()
	{
		Vector3 pos = this.GetComponent<Sprite>().position;
		pos.z = 0;
		GameObject [] troops = GameObject.FindGameObjectsWithTag("Troop");
		Vector3 tmp = new Vector3(0,0,0);
		foreach(GameObject troop in troops)
		{
			tmp = troop.GetComponent<Sprite>().position;
			tmp.z = 0;
			float distance = Vector3.Distance(tmp, pos);
			if(distance <= Range)
				troop.GetComponent<Troop>().Kill();

		}
	}


}
