using UnityEngine;

public class RotatePlanet : MonoBehaviour 
{
	public float RotateSpeed = 0.2f;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Scaled by deltaTime so the spin does not depend on frame rate.
		this.transform.RotateAroundLocal(new Vector3(0,1,0), RotateSpeed * Time.deltaTime);
	}
}
