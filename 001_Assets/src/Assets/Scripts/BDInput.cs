using UnityEngine;

// Hands mouse clicks to the UIButtons
public class BDInput : MonoBehaviour
{
	private static BDInput instance = null;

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
		DontDestroyOnLoad(gameObject);
	}

	// FixedUpdate runs ahead of every Update, so the buttons hold the click before the screens ask them
	void FixedUpdate()
	{
		bool bClicked = Input.GetMouseButtonDown(0);
		bool bHeld = Input.GetMouseButton(0);
		if (!bClicked && !bHeld)
		{
			return;
		}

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
