/*
 * A pointer that demonstrates gestures. PlayTutorial shows it and starts a looping tween path, and
 * Stop halts the tween and hides it. Index 0 repeats the move from point 1 to point 2. Index 1
 * alternates 1 to 3, then 3 to 2, through OnComplete callbacks. Any other index only shows it.
 */
using UnityEngine;

public class TutorialFinger : MonoBehaviour
{
	Sprite m_Sprite;
	public Vector3 selectionPoint1;
	public Vector3 selectionPoint2;
	public Vector3 selectionPoint3;

	public Renderer r1Renderer;
	public Renderer lsRenderer;

	// Use this for initialization
	void Start ()
	{
		m_Sprite = this.GetComponent<Sprite>();
		Stop();
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public void PlayTutorial(int iIndex)
	{
		renderer.enabled = true;
		// lsRenderer is touched only when r1Renderer is set, so the two must be assigned together.
		if(r1Renderer != null)
		{
			r1Renderer.enabled = true;
			lsRenderer.enabled = true;
		}

		switch(iIndex)
		{
			case 0:
				Tutorial1();
				break;

			case 1:
				Tutorial2A();
				break;
		}
	}

	void Tutorial1()
	{
		m_Sprite.position = selectionPoint1;
		// The OnComplete name calls this method again when the move ends, so the loop runs until
		// Stop.
		iTween.MoveTo(this.gameObject, iTween.Hash("position", Scale2D.WorldPosition(selectionPoint2), "time", 2.0f, "easetype", "linear", "OnComplete", "Tutorial1"));
	}

	void Tutorial2A()
	{
		m_Sprite.position = selectionPoint1;
		iTween.MoveTo(this.gameObject, iTween.Hash("position", Scale2D.WorldPosition(selectionPoint3), "time", 2.0f, "easetype", "linear", "OnComplete", "Tutorial2B"));
	}

	void Tutorial2B()
	{
		m_Sprite.position = selectionPoint3;
		iTween.MoveTo(this.gameObject, iTween.Hash("position", Scale2D.WorldPosition(selectionPoint2), "time", 2.0f, "easetype", "linear", "OnComplete", "Tutorial2A"));
	}

	public void Stop()
	{
		iTween.Stop(this.gameObject);
		renderer.enabled = false;

		if(r1Renderer != null)
		{
			r1Renderer.enabled = false;
			lsRenderer.enabled = false;
		}
	}
}
