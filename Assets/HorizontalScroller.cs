/*
 * Scrolls the renderer's main texture sideways, setting its X offset each physics step from
 * elapsed game time.
 */
using UnityEngine;

[System.Serializable]
public partial class HorizontalScroller : MonoBehaviour {
	public float scrollSpeed;

	public HorizontalScroller() {
		scrollSpeed = 0.25f;
	}
	
	public virtual void FixedUpdate () {
		// At the default 0.25, four seconds elapsed gives an offset of 1.0.
		var offset  = Time.time * scrollSpeed;
		renderer.material.mainTextureOffset = new Vector2 (offset, 0);
	}
}
