using UnityEngine;

public class MissileShadow : MonoBehaviour {

	public float FlightTime = 0.5f;

	// Use this for initialization
	void Start () 
	{
		Vector3 target = new Vector3(15.0f, 7.5f, 1);
		// Grows linearly to Scale2D.Scale of 15 by 7.5 over FlightTime.
		target = Scale2D.Scale(target);

		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", target, "time", FlightTime, "easetype", "linear"));
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
