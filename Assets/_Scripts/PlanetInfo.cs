using UnityEngine;

/// <summary>
/// Data holder only. Its values come from its public fields, and Start and Update are empty.
/// </summary>
public class PlanetInfo : MonoBehaviour {

	public int Number = 0;
	public string Name;
	public int Levels = 6;

	public int LevelsComplete = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
