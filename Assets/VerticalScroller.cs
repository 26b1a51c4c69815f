/*
 * Scrolls the renderer's main texture vertically by elapsed game time times scrollSpeed on each
 * physics step.
 */
using UnityEngine;

[System.Serializable]
public partial class VerticalScroller : MonoBehaviour {
	public float scrollSpeed;

	public VerticalScroller() {
		scrollSpeed = 0.25f;
	}
	
	public virtual void FixedUpdate () {
		// Recomputed from total time rather than added up per step, so the step timing doesn't
		// change it.
		var offset  = Time.time * scrollSpeed;
		renderer.material.mainTextureOffset = new Vector2 (0, offset);
	}
}
