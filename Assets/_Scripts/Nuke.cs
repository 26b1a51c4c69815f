using UnityEngine;

public class Nuke : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
		// Kills every tagged troop on spawn regardless of distance, then shakes the camera for 3
		// seconds.
		GameObject [] troops = GameObject.FindGameObjectsWithTag("Troop");
		foreach(GameObject troop in troops)
		{
			troop.GetComponent<Troop>().Kill();
		}

		CameraShake c = Camera.main.gameObject.AddComponent<CameraShake>();
		c.shakeAmount = new Vector3(8.0f, 8.0f, 0.0f);
		c.time = 3.0f;
	}

	// Update is called once per frame
	void Update () {
	
	}
}
