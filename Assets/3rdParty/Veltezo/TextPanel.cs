/*
 * Dialog panel that slides up into its placed position, then steps through Text on each tap or pad
 * O once no tween is running. Reaching configured indices can show the countdown screen, switch
 * the game to gameplay, or destroy the panel.
 */
using UnityEngine;

public class TextPanel : MonoBehaviour {
	
	public TextMesh textMesh;
	
	public TextMesh textDots;
	
	public bool IgnoreTouches;
	
	public string[] Text;
	int m_iCurrentText;
	
	/// <summary>
	/// -1 disables a trigger, because Next checks the index after incrementing it, so the index is
	/// never below 1.
	/// </summary>
	public int StartCountDownAt = -1;
	public int SetGameplayActiveAt = -1;
	
	public int DestroyAt = -1;
	
	Vector3 m_DisplayPosition;
	
	// Use this for initialization
	void Start () {
		textMesh.text = Text[m_iCurrentText];		

		m_DisplayPosition = transform.position;
		
		SlideIn();
	}
	
	// Slide in, using displayPosition as finish point.
	void SlideIn()
	{
		Vector3 startPosition = transform.position;
		// Starts two screen heights below zero on y and tweens over one second to the position
		// recorded in Start.
		startPosition.y = -Screen.height * 2;
		transform.position = startPosition;
		
		iTween.MoveTo(gameObject, m_DisplayPosition, 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
		if(iTween.Count(gameObject) == 0)
		{
			if(Input.GetMouseButtonUp(0) || OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P01))
			{
				if(! IgnoreTouches)
				{
					Next();
				}
			}
		}		
	}
	
	public void ShowDots(bool bFlag)
	{
		textDots.GetComponent<Flash>().m_bActive = bFlag;
		textDots.renderer.enabled = bFlag;
	}
	
	public void Remove()
	{
		Destroy(gameObject);	
	}
	
	public void Next()
	{
		BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/textpanel_next") );
		
		m_iCurrentText++;
		if(m_iCurrentText == StartCountDownAt)
		{
			GameObject.Find("ScreenCountdown").GetComponent<ScreenCountdown>().SwitchState(ScreenBase.ScreenState.STATE_SHOWING);
		}	
		if(m_iCurrentText == SetGameplayActiveAt)
		{
			GameState.Instance.SwitchState(GameState.GAME_STATE.STATE_GAMEPLAY);
		}
		// Example: with three texts and DestroyAt 3, the third tap leaves the last text shown and
		// removes the panel.
		if(m_iCurrentText < Text.Length)
		{
			textMesh.text = Text[m_iCurrentText];
		}
		if(m_iCurrentText == DestroyAt)
		{
			Remove();
		}
	}
}
