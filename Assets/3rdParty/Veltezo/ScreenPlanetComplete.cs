/*
 * Planet-complete screen. On Awake it picks a texture from ImageFiles by the current planet index.
 * On planet 1 without a purchase it swaps to ImageFiles[6] as a full-size purchase prompt and
 * hides the panel and tap text. Each frame it spawns random fireworks and, once active, advances
 * to the next level, starts a purchase or returns to the map, with ForcedDelay seconds blocking
 * early skips.
 */
using UnityEngine;

public class ScreenPlanetComplete : ScreenBase {
	
	public float ForcedDelay = 2;
	float m_fTimerTick;
	
	public float MinSpawn = 0.2f;
	public float MaxSpawn = 0.5f;
	
	public string[] ImageFiles;
	
	public Transform tapText;
	float m_fSpawnTick;
	
	public Transform[] prefabFireworks;
	
	public Transform panel;
	
	/// <summary>
	/// Purchase state at Awake; if it later reads purchased, the purchase completed while this
	/// screen was up.
	/// </summary>
	bool purchasedAtStart;
	
	// Use this for initialization
	void Awake () {
		
		purchasedAtStart = GameManager.Instance.GamePurchased;
		
		string s = ImageFiles[GameManager.Instance.CurrentPlanet];
		renderer.material.mainTexture = (Texture)Resources.Load(s);
		if(GameManager.Instance.CurrentPlanet != 5)
		{
			tapText.gameObject.active = true;
		}
		
		if(GameManager.Instance.CurrentPlanet == 1 && ! GameManager.Instance.GamePurchased)
		{
			transform.localScale = new Vector3(900,900,1);
			tapText.gameObject.SetActive(false);
			// Needs at least seven ImageFiles entries whenever planet 1 is shown unpurchased.
			renderer.material.mainTexture = (Texture)Resources.Load(ImageFiles[6]);
			panel.gameObject.SetActive(false);
		}
		else
		{
			panel.gameObject.SetActive(true);
		}
		BDAudioManager.Instance.PlaySound( (AudioClip)Resources.Load("Audio/FX/UI/panel_victory") );
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	public override void Update () {
		UpdateFireworks();
		base.Update();
	}
	
	public override void EnterStateHidden()
	{
		
	}
	
	public override void EnterStateShowing()
	{		
		
	}
	
	public override void UpdateStateActive()
	{
		m_fTimerTick += Time.deltaTime;
		
		// A purchase made here loads the next level at once, without waiting for ForcedDelay.
		if(GameManager.Instance.GamePurchased && ! purchasedAtStart)
		{
			GameManager.Instance.LoadNextLevel(true);
		}
		else if(GameManager.Instance.CurrentPlanet == 1 && ! GameManager.Instance.GamePurchased)
		{
			if(OuyaInput.GetButtonDown(OuyaButton.U, OuyaPlayer.P01))
			{
				GameManager.Instance.PurchaseGame();
			}
			else if(OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P01) && m_fTimerTick >= ForcedDelay)
			{
				Application.LoadLevel("3dmap");
			}
		}
		else if(Input.GetMouseButtonDown(0) || OuyaInput.GetButtonDown(OuyaButton.O, OuyaPlayer.P01))
		{
			if(m_fTimerTick >= ForcedDelay)
			{
				GameManager.Instance.LoadNextLevel(true);
			}
		}
	}
	
	void UpdateFireworks()
	{
		// Counts in game time with Time.deltaTime, unlike ScreenVictory's real-time count.
		m_fSpawnTick -= Time.deltaTime;
		if(m_fSpawnTick <= 0)
		{
			Transform trans = Instantiate(prefabFireworks[Random.Range(0,prefabFireworks.Length)]) as Transform;
			// Each firework lands at a random point in the Scale2D area at depth 180, and the next
			// one follows after a random MinSpawn to MaxSpawn seconds, 0.2 to 0.5 s by default.
			trans.GetComponent<Sprite>().position = new Vector3(Random.Range(0f,Scale2D.Width),Random.Range(0f,Scale2D.Height),180);
			
			m_fSpawnTick = Random.Range(MinSpawn, MaxSpawn);
		}
	}

}
