using UnityEngine;

public class MaterialRenderQueue : MonoBehaviour {
	
	public int QueueModifier;
	
	// Use this for initialization
	void Start () 
	{
		// Reading material gives this renderer its own copy, so only this object's queue shifts.
		renderer.material.renderQueue += QueueModifier;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
