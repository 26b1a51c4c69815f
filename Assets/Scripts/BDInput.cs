using UnityEngine;

// Hands mouse clicks to the UIButtons
public class BDInput : MonoBehaviour
{
	private static BDInput instance = null;

	int m_iHandedFrame = -1;

	public static BDInput Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject tempInput = new GameObject("BDInput");
				instance = tempInput.AddComponent<BDInput>();
			}
			return instance;
		}
	}

	public void Init()
	{
		// Without this call, the instance is destroyed on the next scene load and a new one is
		// created on the next access.
		DontDestroyOnLoad(gameObject);
	}

	// OnGUI comes after every Update and LateUpdate of its frame, fixed step or none, paused or not: each frame's
	// click is handed here once, and the buttons hold it until the screens ask them in the next frame's Update
	void OnGUI()
	{
		// OnGUI runs once per GUI event, so several times in a frame; this guard hands the mouse
		// state over only once per frame.
		if (m_iHandedFrame == Time.frameCount)
		{
			return;
		}
		m_iHandedFrame = Time.frameCount;

		bool bClicked = Input.GetMouseButtonDown(0);
		bool bHeld = Input.GetMouseButton(0);
		if (!bClicked && !bHeld)
		{
			return;
		}

		// Every object tagged "Button" must carry a UIButton, or this throws.
		foreach (GameObject button in GameObject.FindGameObjectsWithTag("Button"))
		{
			UIButton uiButton = button.GetComponent<UIButton>();
			if (bClicked)
			{
				uiButton.Clicked(Input.mousePosition);
			}
			if (bHeld)
			{
				uiButton.Held(Input.mousePosition);
			}
		}
	}
}
