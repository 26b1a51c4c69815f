using UnityEngine;

public class SummaryPanel : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		GetComponent<Sprite>().position = new Vector3(240,160,10);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0))
		{
			// Any click clears the pause before the map loads.
			GameManager.Instance.SetPaused(false);	
			Application.LoadLevel("3dmap");
		}		
	}
}
