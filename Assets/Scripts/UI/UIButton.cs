/*
 * Clickable UI control. Clicked(pos) or SetClicked sets a click flag, and Clicked() consumes it:
 * it plays a click sound, optionally starts a punch-scale animation and optionally disables the
 * button. LateUpdate clears the flags every frame, so a click must be read in the frame it was
 * set. Animating() stays true until iTween's OnComplete calls FinishedAnimating.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class UIButton : MonoBehaviour {
	
	public bool bDisableOnClick = false;
	public bool bAnimateOnClick = false;
	
	private bool		m_bActive = true;
	
	public Rect		rect;
	public bool		bPulse = false;
	
	public AudioClip soundClick;
	
	public bool m_bClicked = false;
	public bool m_bHeld = false;
	
	public BDAudio sound;
	
	public float fDisabledFade = 0.2f;
	
	public bool bAnimating = false;
	
	public Vector3 AnimateScale = new Vector3(0.05f, 0.05f, 0.05f);
	public float AnimateTime = 0.5f;
	
	public bool bResetTimeOut = true;
	
	public bool bPlaySound = true;
	
	public bool bWaitForAnimToFinish = true;
	
	public UIButton ()
	{
	}

	void Awake() {
		gameObject.tag = "Button";
	}
	
	void Start () {	
		gameObject.tag = "Button";
	}

	bool CheckRect(Vector3 mousePos)
	{
		return rect.Contains(mousePos);
	}
	
	bool AlphaTest(Vector3 mousePos)
	{
		Texture2D	buttonImage = guiTexture.texture as Texture2D;
		
		// The transform position is treated as a viewport fraction. For example, x 0.5 on an
		// 800-pixel screen gives xpos 400, and a 100-pixel-wide image makes imageX = mouse.x -
		// 350, measured from the image's lower-left corner.
		int xpos = (int)(transform.position.x * Screen.width);
		int ypos = (int)(transform.position.y * Screen.height);
		
		int imageX = (int)(mousePos.x - (xpos - (buttonImage.width / 2f)));
		
		float offset = ypos - buttonImage.height/2;
		
		int imageY = (int)(mousePos.y - offset);
		
		float alpha = buttonImage.GetPixel(imageX, imageY).a;
		if(alpha > 0)
		{
			return true;	
		}
		return false;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void LateUpdate() {
		m_bClicked = false;	
		m_bHeld = false;
	}
	
	bool Check(Vector3 pos)
	{
		// The collider raycast decides first, so with the required BoxCollider attached, the rect
		// and guiTexture tests run only when the collider is absent. An all-zero Rect counts as
		// unset.
		if(collider != null)
		{
			Ray ray = Camera.main.ScreenPointToRay(pos);
			RaycastHit rcInfo;
			if ( collider.Raycast(ray, out rcInfo, 1000) )
				return true;
			return false;
		}
		if(rect != (new Rect(0,0,0,0)))
		{
			return CheckRect(pos);
		}		
		if(! gameObject.guiTexture.enabled)
		{
			return false;
		}	
		if(gameObject.guiTexture.GetScreenRect().Contains(pos))
		{
			return AlphaTest(pos);
		}
		return false;
	}
	
	public bool Held()
	{
		if(! m_bActive)
		{
			return false;
		}
		if(Input.GetMouseButton(0))
		{
			return Check(Input.mousePosition);
		}
		return false;
	}
	
	public void PlaySound()
	{
		// When not waiting, the stored sound is dropped so each click starts a new one. Otherwise
		// a sound starts only while sound compares equal to null, falling back to Audio/FX/button
		// when soundClick is unset.
		if(! bWaitForAnimToFinish)
		{
			sound = null;
		}
		
		if(bPlaySound && sound == null)
		{
			AudioClip sfx = soundClick;
			if(sfx == null)
			{
				sfx = (AudioClip)Resources.Load("Audio/FX/button");
			}
			sound = BDAudioManager.Instance.PlaySound( sfx );
		}
	}
	
	public bool Held(Vector3 pos)
	{
		if(! m_bActive)
		{
			return false;
		}
		bool bClicked = false;
		bClicked = Check(pos);
		m_bHeld = bClicked;
		return m_bHeld;
	}
	
	public bool Clicked(Vector3 pos)
	{
		if(! m_bActive)
		{
			return false;
		}
		
		bool bClicked = false;
		bClicked = Check(pos);
		m_bClicked = bClicked;
		return bClicked;
	}
	
	public void SetClicked()
	{
		m_bClicked = true;
	}


	public bool Animating()
	{
		return bAnimating;
	}

	public void FinishedAnimating()
	{
		bAnimating = false;
	}
	
	public bool Clicked()
	{
		bool bClicked = m_bClicked;
		// When bWaitForAnimToFinish is false, a click first stops any iTween running on this
		// object.
		if(bClicked && ! bWaitForAnimToFinish)
		{
			iTween.Stop(gameObject);		
		}
		
		if(bClicked)
		{
			PlaySound();
			if(bAnimateOnClick)
			{
				bAnimating = true;
				
				iTween.PunchScale(gameObject,
					 				iTween.Hash("amount", AnimateScale, 
					 						"time", AnimateTime,
					 						"OnComplete", "FinishedAnimating",
					 						"ignoretimescale", true));
			}
			if(bDisableOnClick)
			{
				SetActive(false);
			}
		}
		// Reading clears the flag, so a second call in the same frame returns false.
		m_bClicked = false;
		return bClicked;
	}
	
	public bool Active()
	{
		return m_bActive;
	}
	
	public void SetActive(bool bFlag)
	{
		m_bActive = bFlag;
		
		Fade(! bFlag);
	}
	
	public void Fade(bool bFlag)
	{
		// Does nothing without a guiTexture. Disabled buttons drop to alpha fDisabledFade and
		// active ones go to 1.
		if(gameObject.guiTexture == null) return;
		
		Color color = gameObject.guiTexture.color;
		if(bFlag)
		{
			color.a = fDisabledFade;
		}
		else
		{
			color.a = 1;
		}
		gameObject.guiTexture.color = color;
	}
}
