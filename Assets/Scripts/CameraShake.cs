using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{
	public Vector3 shakeAmount;
	public float time;
	
	// Use this for initialization
	void Start ()
	{
		Shake();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void Shake()
	{
		Hashtable hash = new Hashtable();
		hash.Add("x",shakeAmount.x);
		hash.Add("y",shakeAmount.y);
		hash.Add("z",shakeAmount.z);
		hash.Add("time",time);
		// Lets the shake still play while Time.timeScale is 0.
		hash.Add("ignoretimescale",true);

		iTween.ShakePosition(gameObject,hash);

		// Removes only this script once the shake is started, so the shake runs once per object.
		Destroy(this);
	}
}
