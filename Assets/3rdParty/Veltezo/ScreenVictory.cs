/*
 * Victory screen shown when a level is won. Start finds the GamePlay on Background and enters the
 * showing state. Showing fills the time, capture and bonus lines, turns on the earned stars, saves
 * per-level records to PlayerPrefs, and schedules one StarBurst per earned star. Fireworks spawn
 * on real time throughout. While active, Retry, Map or Next (pad U, A or O) is recorded, and it is
 * acted on once its click animation has finished.
 */
using UnityEngine;

public class ScreenVictory : ScreenBase {

	
	public UIButton buttonRetry;
	public UIButton buttonMap;
	public UIButton buttonNext;	
	
	public Transform[] starsOn;
	public Transform[] starsOff;
	public Transform[] starBursts;
	
	public GameObject header;
	
	/// <summary>
	/// Source of elapsed time, target time and the World/Level pair used in every PlayerPrefs key.
	/// </summary>
	GamePlay m_gamePlay;
	
	public TextMesh textTime;
	public TextMesh textCaptured;
	
	public float m_fDisplayTick;
	
	public Transform[] prefabFireworks;
	public float MinSpawn = 0.2f;
	public float MaxSpawn = 0.5f;
	float m_fSpawnTick;
	
	public bool Fireworks;
	float m_fPreviousTimeSinceStart;
	
	public TextMesh textBonusCollected;
	public Transform starBonusCollected;
	
	// Use this for initialization
	void Start () {
		m_gamePlay = GameObject.Find("Background").GetComponent<GamePlay>();
		
		SwitchState(ScreenBase.ScreenState.STATE_SHOWING);
		
		BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/panel_victory") );
	}
	
	// Update is called once per frame
	public override void Update () {
		UpdateFireworks();	
		base.Update();
	}
	
	void UpdateFireworks()
	{
		// Real time keeps fireworks spawning when the time scale is zero; the first call subtracts
		// all real time since startup, so one spawns at once.
		m_fSpawnTick -= Time.realtimeSinceStartup - m_fPreviousTimeSinceStart;
		m_fPreviousTimeSinceStart = Time.realtimeSinceStartup;
		if(m_fSpawnTick <= 0)
		{
			Transform trans = Instantiate(prefabFireworks[Random.Range(0,prefabFireworks.Length)]) as Transform;
			trans.GetComponent<Sprite>().position = new Vector3(Random.Range(0f,Scale2D.Width),Random.Range(0f,Scale2D.Height),1);
			
			m_fSpawnTick = Random.Range(MinSpawn, MaxSpawn);
		}
	}
	
	public override void EnterStateShowing()
	{		
		// The first level of the first planet hides the bonus line and its star.
		if(GameManager.Instance.CurrentPlanet == 0 && GameManager.Instance.CurrentLevel == 0)
		{
			textBonusCollected.renderer.enabled = false;
			starBonusCollected.renderer.enabled = false;
		}
		
		Vector3 scale = header.transform.localScale;
		scale *= 1.1f;
		scale.z = 1;
		iTween.ScaleTo(header, iTween.Hash("scale", scale, "time", 0.5f, "looptype", "pingPong", "ignoretimescale", true));
		
		// These three must run before the loop below, because they set which starsOn entries are
		// active.
		ShowTime();
		ShowCaptured();
		ShowBonus();
		
		float time = 1;
		int starNo = 0;
		// Earned stars burst one second apart starting at 1 s, and starNo counts only earned stars
		// so the sounds play in order. Example: with time and bonus earned but not capture, burst
		// 0 fires at 1 s with star1 and burst 2 fires at 2 s with star2.
		for(int i=0; i<3; ++i)
		{
			if(starsOn[i].gameObject.active)
			{
				starBursts[i].GetComponent<StarBurst>().Enable(time, starNo);
				++time;
				++starNo;
			}
		}
		
	}
	
	void ShowTime()
	{
		int timeSeconds = (int)m_gamePlay.TimeElapsed();
		// Integer division then floor, so 125 s gives "02" and "05", shown as "02:05".
		string timeTakenMins = Mathf.Floor(timeSeconds / 60).ToString("00");
		string timeTakenSecs = (timeSeconds % 60).ToString("00");
		
		int targetTimeSeconds = m_gamePlay.TargetTimeSeconds;
		string targetTimeMins = Mathf.Floor(targetTimeSeconds / 60).ToString("00");
		string targetTimeSecs = (targetTimeSeconds % 60).ToString("00");
		
		textTime.text = "Time: " + timeTakenMins + ":" + timeTakenSecs  + " / " + targetTimeMins + ":" + targetTimeSecs;
		
		// Matching the target exactly still earns the star, so 90 s against 90 s counts.
		starsOn[0].gameObject.active = (timeSeconds <= targetTimeSeconds);
		int savetimestar = (timeSeconds <= targetTimeSeconds)?1:0;	
		
		// A star key is written only while it still reads 0, so once earned it stays 1 even if a
		// later run misses it.
		if(PlayerPrefs.GetInt("StarTime"+m_gamePlay.World + "-" + m_gamePlay.Level,0) == 0)		
			PlayerPrefs.SetInt("StarTime"+m_gamePlay.World + "-" + m_gamePlay.Level, savetimestar);
		
		// Keeps the lowest time, and the 9999 default means the first clear is always stored.
		if(timeSeconds < PlayerPrefs.GetInt("Time"+m_gamePlay.World + "-" + m_gamePlay.Level,9999))
		{
			PlayerPrefs.SetInt("Time"+m_gamePlay.World + "-" + m_gamePlay.Level, timeSeconds);
		}
		
	}
	
	void ShowCaptured()
	{
		// Every House-tagged object counts toward the target unless IgnoredByStats, and captured
		// counts friendly, non-ignored ones. Example: 5 houses, 1 ignored and 3 friendly give
		// "Captured: 3 / 4" with the star off.
		GameObject[] buildings = GameObject.FindGameObjectsWithTag("House");
		int captureTarget = buildings.Length;
		
		int captured = 0;
		foreach(GameObject building in buildings)
		{
			if(building.GetComponent<BaseBuilding>().IgnoredByStats)
				--captureTarget;
			if(building.GetComponent<BaseBuilding>().Team() == (int)BaseBuilding.TeamType.TEAM_FRIENDLY && !building.GetComponent<BaseBuilding>().IgnoredByStats)
				++captured;
		}
		
		textCaptured.text = "Captured: " + captured + " / " + captureTarget;
		
		if(captured > PlayerPrefs.GetInt("CapturedCaptured"+m_gamePlay.World + "-" + m_gamePlay.Level, 0))
		{
			PlayerPrefs.SetInt("CapturedCaptured"+m_gamePlay.World + "-" + m_gamePlay.Level, captured);
		}
		// The total is overwritten on every clear, while the captured count keeps its best value.
		PlayerPrefs.SetInt("CapturedTotal"+m_gamePlay.World + "-" + m_gamePlay.Level, captureTarget);
		
		starsOn[1].gameObject.active = (captured == captureTarget);
		int captureStar = (captured == captureTarget) ? 1 : 0;
		if (PlayerPrefs.GetInt("StarCaptured"+m_gamePlay.World + "-" + m_gamePlay.Level,0) == 0)
			PlayerPrefs.SetInt("StarCaptured"+m_gamePlay.World + "-" + m_gamePlay.Level,captureStar);
	}
	
	void ShowBonus()
	{
		int bonusCollected = 0;
		// The bonus counts as earned if any CollectedStar-tagged object exists in the scene.
		if(GameObject.FindGameObjectsWithTag("CollectedStar").Length > 0)
		{
			bonusCollected = 1;
			starsOn[2].gameObject.active = true;
		}
		else
		{
			starsOn[2].gameObject.active = false;
		}
		
		if (PlayerPrefs.GetInt("StarBonus"+m_gamePlay.World + "-" + m_gamePlay.Level,0) == 0)
			PlayerPrefs.SetInt("StarBonus"+m_gamePlay.World + "-" + m_gamePlay.Level, bonusCollected);
	}
	
	public override void EnterStateHidden()
	{
		
	}
	
	public override void UpdateStateActive()
	{
		if(clickedButton == null)
		{		
			if(buttonRetry.Clicked() || OuyaInput.GetButtonDown(OuyaButton.U, OuyaPlayer.P01))
			{
				BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/button_levelselected") );
				clickedButton = buttonRetry;		
			}
			else if(buttonMap.Clicked() || OuyaInput.GetButtonDown(OuyaButton.A, OuyaPlayer.P01))
			{
				BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/button_levelselected") );
				clickedButton = buttonMap;		
			}
			else if(buttonNext.Clicked() || OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P01))
			{
				BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/button_levelselected") );
				clickedButton = buttonNext;		
			}
		}
		// Every choice clears the pause flag before changing scene, and clickedButton is then
		// reset for the next press.
		if(clickedButton != null && ! clickedButton.Animating())
		{			
			if(clickedButton == buttonRetry)
			{
				GameManager.Instance.SetPaused(false);
				Application.LoadLevel(Application.loadedLevel);
			}
			if(clickedButton == buttonMap)
			{
				GameManager.Instance.SetPaused(false);
				Application.LoadLevel("3dmap");
			}
			if(clickedButton == buttonNext)
			{
				GameManager.Instance.SetPaused(false);
				GameManager.Instance.LoadNextLevel(false);
			}
			
			clickedButton = null;
		}		
	}
}
