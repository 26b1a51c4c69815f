/*
 * Shows one level slot on the level-select grid. SetLevelNumber stores the level index and sets
 * the number sprite's frame. SetUnlocked then swaps the padlock for the number and lights each of
 * three stars from saved PlayerPrefs flags. SetLevelNumber must run first, because the star keys
 * use the stored index.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour 
{
    private bool m_bUnlocked = false;
	public Transform spritePadlock;
	public Transform[] starsOn;
	public Transform[] starsOff;
	public Sprite spriteLevelNumber;
	public Vector2 gridPosition;
	private int m_iLevel;
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	public bool Unlocked()
	{
		return m_bUnlocked;
	}
    
    public void SetUnlocked(bool bFlag)
    {
		ScreenMap screenMap = GameObject.Find("Screen_Map").GetComponent<ScreenMap>();
		
        m_bUnlocked = bFlag;
        spritePadlock.gameObject.active = !bFlag;
		spriteLevelNumber.gameObject.active = bFlag;
		
		for(int i=0; i<3; i++) {
			starsOff[i].gameObject.active = bFlag;
		}
		
		// show the stars the player has collected on this level
		if(PlayerPrefs.GetInt("StarTime" + screenMap.CurrentPlanet + "-" + m_iLevel, 0) == 0) {
			starsOn[0].gameObject.active = false;
		} else {
			starsOff[0].gameObject.active = false;
			starsOn[0].gameObject.active = true;
		}
		
		if(PlayerPrefs.GetInt("StarCaptured" + screenMap.CurrentPlanet + "-" + m_iLevel, 0) == 0) {
			starsOn[1].gameObject.active = false;
		} else {
			starsOff[1].gameObject.active = false;
			starsOn[1].gameObject.active = true;
		}
		
		if(PlayerPrefs.GetInt("StarBonus" + screenMap.CurrentPlanet + "-" + m_iLevel, 0) == 0) {
			starsOn[2].gameObject.active = false;
		} else {
			starsOff[2].gameObject.active = false;
			starsOn[2].gameObject.active = true;
		}
    }
	
	public void SetLevelNumber(int iLevelNumber)
	{
		m_iLevel = iLevelNumber;
		spriteLevelNumber.SetFrame(m_iLevel);
	}
}
