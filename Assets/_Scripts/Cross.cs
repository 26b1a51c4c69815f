/*
 * A level marker. It is shown only if LevelIndex is at or below the unlocked level, and then a
 * left click whose ray hits its collider loads LevelName. Otherwise it is hidden and ignores
 * input.
 */
using UnityEngine;

[RequireComponent (typeof(BoxCollider))]

public class Cross : MonoBehaviour 
{
	public string LevelName;
	public bool m_bEnabled = false;
	public int LevelIndex;

	// Use this for initialization
	void Start () 
	{
		SetEnabled(LevelIndex <= Stats.Instance.UnlockedLevel());
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_bEnabled == false)
			return;

		 
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if (collider.Raycast(ray, out hit, 100000))
			{
				Application.LoadLevel(LevelName);
			}
		}
	}

	public void SetEnabled(bool bFlag)
	{
		m_bEnabled = bFlag;
		renderer.enabled = bFlag;
	}
}
