/*
 * Steps a tutorial through stages 0 to 4. A tap, pad O or RT advances stages 0 and 2, and Attacked
 * advances stages 1 and 3. Taps are ignored while the text panel is tweening. The second base sits
 * 10000 units aside with its health hidden until stage 2, then returns.
 */
using UnityEngine;

public class IntroTutorial : MonoBehaviour
{
	public  Transform SecondBase;
	private TextPanel m_TextPanel;
	public int m_iTutorialStage = 0;

	// Use this for initialization
	void Start ()
	{
		m_TextPanel = GameObject.Find("TextPanel").GetComponent<TextPanel>();
		SecondBase.gameObject.transform.position += new Vector3(10000, 0, 0);
		SecondBase.GetComponent<BaseBuilding>().ShowHealth(false);
	}

	public int TutorialStage()
	{
		return (m_iTutorialStage);
	}

	// Update is called once per frame
	void Update ()
	{
		if(m_TextPanel != null)
		{
			if(iTween.Count(m_TextPanel.gameObject) == 0)
			{
				if(Input.GetMouseButtonDown(0) || OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P01) || OuyaInput.GetButtonDown(OuyaButton.RT, OuyaPlayer.P01))
				{
					if(m_iTutorialStage == 0)
					{
						m_TextPanel.ShowDots(false);
						m_TextPanel.Next();
						m_iTutorialStage ++;

						GameObject.Find("TutorialFinger").GetComponent<TutorialFinger>().PlayTutorial(0);
						GameState.Instance.SwitchState(GameState.GAME_STATE.STATE_GAMEPLAY);
					}

					// This check comes after the stage 0 block, which leaves the stage at 1. So
					// one tap cannot go from 0 to 3.
					if(m_iTutorialStage == 2)
					{
						m_TextPanel.ShowDots(false);
						m_iTutorialStage++;		
						m_TextPanel.Next();
						GameObject.Find("TutorialFinger").GetComponent<TutorialFinger>().PlayTutorial(1);
						SecondBase.gameObject.transform.position -= new Vector3(10000, 0, 0);
						SecondBase.GetComponent<BaseBuilding>().ShowHealth(true);
					}
				}
			}
		}
	}

	public void Attacked()
	{
		if(m_iTutorialStage == 1)
		{
			GameObject.Find("TutorialFinger").GetComponent<TutorialFinger>().Stop();
			m_iTutorialStage++;
			m_TextPanel.Next();
			m_TextPanel.ShowDots(true);
		}

		// Stage 1 becomes 2, which does not match 3. So one call advances at most one stage.
		if(m_iTutorialStage == 3)
		{
			m_iTutorialStage++;
			GameObject.Find("TutorialFinger").GetComponent<TutorialFinger>().Stop();
			m_TextPanel.Remove();
		}
	}
}
