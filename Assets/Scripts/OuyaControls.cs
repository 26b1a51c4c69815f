/*
 * Moves the sprite with player one's left stick at MoveSpeed units per second and clamps each axis
 * into min to max; without stick input it stays put.
 */
using UnityEngine;

public class OuyaControls : MonoBehaviour 
{
	public Vector2 min;
	public Vector2 max;
	public float MoveSpeed = 30.0f;
	public Transform targetMarker = null;

	void Start() {
	
	}
	
	// Update is called once per frame
	void Update()
	{
		Vector3 vInputResult = new Vector3(OuyaInput.GetAxis(OuyaAxis.LX, OuyaPlayer.P01), OuyaInput.GetAxis(OuyaAxis.LY, OuyaPlayer.P01), 0.0f);
		if ( vInputResult != new Vector3(0,0,0))
		{
			// At speed 30, a full stick over a 0.02 s frame moves it 0.6 units.
			Vector3 vNewPosition = GetComponent<Sprite>().position + (vInputResult * MoveSpeed * Time.deltaTime);
			Debug.Log( vNewPosition);
			if (vNewPosition.x < min.x)
				vNewPosition.x = min.x;
			if (vNewPosition.x > max.x)
				vNewPosition.x = max.x;
			if (vNewPosition.y < min.y)
				vNewPosition.y = min.y;
			if (vNewPosition.y > max.y)
				vNewPosition.y = max.y;

			GetComponent<Sprite>().position = vNewPosition;
		}
	}
}
