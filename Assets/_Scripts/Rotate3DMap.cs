/*
 * Spins the map slowly about its local Y axis while idle. Holding the left mouse button
 * drag-rotates it, and every frame the button is down restarts the IdleTimer countdown.
 */
using UnityEngine;

public class Rotate3DMap : MonoBehaviour {

	bool bFirstDown = true;
	Vector3 lastMouse;
	public float RotateSpeed = 10;
	float m_fIdleTick = 0;
	public float IdleTimer = 5;
	public float IdleRotateSpeed = 0.1f;
	bool m_bIdle = true;

	// Use this for initialization
	void Start () 
	{
	}

	void ResetIdle()
	{
		m_fIdleTick = 0;
		m_bIdle = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bIdle == false)
		{
			m_fIdleTick += Time.deltaTime;
			if(m_fIdleTick >= IdleTimer)
				m_bIdle = true;
		}
		else
		{
			transform.RotateAroundLocal(new Vector3(0,1,0), IdleRotateSpeed * Time.deltaTime);
		}

			if (Input.GetMouseButton(0))
			{
				ResetIdle();
				if(bFirstDown == true)
				{
					bFirstDown = false;
					lastMouse = Input.mousePosition;
					return;
				}
				else
				{
					// Only the drag direction counts. The delta is normalized, then y and z are
					// swapped, so horizontal drag turns about Y and vertical drag about X at
					// RotateSpeed, whatever the drag speed.
					Vector3 delta = lastMouse - Input.mousePosition;
					delta.Normalize();
					float t = delta.z;
					delta.z = delta.y;
					delta.y = t;
					
					transform.RotateAroundLocal(new Vector3(0,1,0), RotateSpeed * delta.x * Time.deltaTime);
					transform.RotateAroundLocal(new Vector3(1,0,0), RotateSpeed * -delta.z * Time.deltaTime);

					lastMouse = Input.mousePosition;
				}
			}
	
		if (Input.GetMouseButtonUp(0))
		{
			bFirstDown = true;
		}
	}
}
