/*
 * Keeps game-wide state across scene loads: the current planet and level, pause, difficulty and
 * the purchase flag. Level lookups go through a LevelList. Init must run before any level method,
 * because it fetches that LevelList and reads saved prefs. The purchase flow runs PurchaseGame,
 * then requestReceiptList, then OuyaGetReceiptsOnSuccess, which either finds an existing receipt
 * or calls requestPurchase. OuyaPurchaseOnSuccess then calls SetPurchased, which saves the flag to
 * PlayerPrefs. m_PurchaseRequested blocks repeat requests until one of the callbacks clears it.
 */
using UnityEngine;

public class GameManager : MonoBehaviour, OuyaSDK.IGetProductsListener, OuyaSDK.IPurchaseListener, OuyaSDK.IGetReceiptsListener
{
	bool m_bInitialsed = false;
	private static GameManager instance;
	LevelList m_LevelList;

	public int CurrentPlanet = 0;
	public int CurrentLevel = 0;

	bool m_bPaused = false;

	bool m_bShowSplash = false; // on the next level load, show the splash screen?

	public bool EasyMode = true;

	public bool GamePurchased = false;

	private bool m_PurchaseRequested = false;

	public static GameManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject gameObject = MonoBehaviour.Instantiate(Resources.Load("Prefabs/GameManager")) as GameObject;
				// Creates the singleton lazily from the prefab; Awake on the added component then
				// marks it DontDestroyOnLoad and registers the store listeners.
				instance = gameObject.AddComponent<GameManager>();
			}
			
			return instance;
		}
	}

	void Awake()
	{		
		DontDestroyOnLoad(transform.gameObject);

		OuyaSDK.registerGetProductsListener(this);
		OuyaSDK.registerGetReceiptsListener(this);
		OuyaSDK.registerPurchaseListener(this);
	}

	void OnDestroy()
	{
		OuyaSDK.unregisterGetProductsListener(this);
		OuyaSDK.unregisterGetReceiptsListener(this);
		OuyaSDK.unregisterPurchaseListener(this);
	}

	public void OuyaGetProductsOnSuccess(System.Collections.Generic.List<OuyaSDK.Product> products)
	{
		Debug.Log("OuyaGetProductsOnSuccess");
	}

	public void OuyaGetProductsOnFailure(int errorCode, string errorMessage)
	{
		Debug.Log("OuyaGetProductsOnFailure");
	}

	public void OuyaGetProductsOnCancel()
	{
		Debug.Log("OuyaGetProductsOnCancel");
	}
	
	public void OuyaPurchaseOnSuccess(OuyaSDK.Product product)
	{
		m_PurchaseRequested = false;
		SetPurchased();

		Debug.Log("OuyaPurchaseOnSuccess");
	}
	
	public void OuyaPurchaseOnFailure(int errorCode, string errorMessage)
	{
		m_PurchaseRequested = false;
		Debug.Log("OuyaPurchaseOnFailure");
	}
	
	public void OuyaPurchaseOnCancel()
	{
		m_PurchaseRequested = false;
		Debug.Log("OuyaPurchaseOnCancel");
	}

	public void OuyaGetReceiptsOnSuccess(System.Collections.Generic.List<OuyaSDK.Receipt> receipts)
	{		
		Debug.Log ("OuyaGetReceiptsOnSuccess");

		foreach (var receipt in receipts)
		{
			// Any receipt with the full-game identifier unlocks the game, so several matches
			// simply set the flag again.
			if (receipt.identifier == "coscon-fullgame")
			{
				Debug.Log ("Found receipt, game already purchased. Unlocking...");
				SetPurchased();
			}
		}

		if (!GamePurchased)
		{
			Debug.Log ("Requesting purchase...");

			// Open up a dialog to allow a user to purchase the full game from the OUYA store
			try
			{
				var purchasable = new OuyaSDK.Purchasable("coscon-fullgame");
				OuyaSDK.requestPurchase(purchasable);
			}
			catch (System.Exception)
			{			
			}
		}

		// Cleared here whether or not a purchase request was just sent.
		m_PurchaseRequested = false;
	}
	
	public void OuyaGetReceiptsOnFailure(int errorCode, string errorMessage)
	{
		m_PurchaseRequested = false;
		Debug.Log("OuyaGetReceiptsOnFailure");
	}
	
	public void OuyaGetReceiptsOnCancel()
	{
		m_PurchaseRequested = false;
		Debug.Log("OuyaGetReceiptsOnCancel");
	}

	public void SetPurchased()
	{
		GamePurchased = true;
		PlayerPrefs.SetInt("GamePurchased", 1);
		PlayerPrefs.Save();
	}

	public void PurchaseGame()
	{
		if (m_PurchaseRequested)
		{
			Debug.Log ("Attempting to purchase when purchase already requested");
			return;
		}
		
		if (GamePurchased)
		{
			Debug.Log ("Attempting to purchase the game when it is already purchased!");
			return;
		}
		
		// If the store is not ready, nothing is requested and the caller gets no callback.
		if (OuyaSDK.isIAPInitComplete())
		{
			m_PurchaseRequested = true;
			OuyaSDK.requestReceiptList();
		}
		else
		{
			m_PurchaseRequested = false;
			Debug.Log ("Trying to purchase game and IAP innit NOT complete!");
		}
	}

	public void ShowSplash(bool bFlag)
	{
		m_bShowSplash = bFlag;
	}

	public bool ShowSplash()
	{
		return m_bShowSplash;
	}

	public void Init()
	{
		// Repeat calls return early, so prefs are only read the first time.
		if (m_bInitialsed)
		{
			return;
		}

		BDInput.Instance.Init();

		m_LevelList = GetComponent<LevelList>();
		m_LevelList.Init();

		m_bInitialsed = true;

		// grab any prefs we may have
		if (PlayerPrefs.GetInt("EasyMode", 1) == 1)
		{
			// A missing EasyMode key defaults to 1, so new players start in easy mode.
			EasyMode = true;
		}
		else
		{
			EasyMode = false;
		}

		if (PlayerPrefs.GetInt("GamePurchased", 0) == 1)
		{
			GamePurchased = true;
		}
		else
		{
			GamePurchased = false;
		}
	}

	public int PlanetLevels(int iPlanet)
	{
		// iPlanet must be a valid index into LevelsPerPlanet.
		return m_LevelList.LevelsPerPlanet[iPlanet];
	}

	public void LevelCompleted()
	{
		m_LevelList.LevelCompleted(CurrentPlanet, CurrentLevel);
	}

	public int LevelReached(int iPlanet)
	{
		return m_LevelList.LevelReached(iPlanet);
	}

	public void SetCurrentPlanetdAndLevel(int iPlanet, int iLevel)
	{
		CurrentPlanet = iPlanet;
		CurrentLevel = iLevel;
	}

	public int PlanetReached()
	{
		return m_LevelList.UnlockedPlanet;
	}

	public void LoadNextLevel(bool IgnorePlanetClearedCheck = false)
	{
		if (!IgnorePlanetClearedCheck)
		{
			// On a planet's last level this shows "_PlanetSaved" instead. For example, with 8
			// levels, CurrentLevel 7 gives 7+1 == 8. If the game is unpurchased the scene shows
			// every time; once purchased, only until it has been viewed.
			if (PlayerPrefs.GetInt("PlanetSavedViewed" + CurrentPlanet + "-" + CurrentLevel, 0) == 0 ||
			    !Instance.GamePurchased)
			{
				// show the message on the last level in the planet
				if (CurrentLevel + 1 == m_LevelList.LevelsPerPlanet[CurrentPlanet])
				{
					PlayerPrefs.SetInt("PlanetSavedViewed" + CurrentPlanet + "-" + CurrentLevel, 1);
					PlayerPrefs.Save();
					Application.LoadLevel("_PlanetSaved");
					return;
				}
			}
		}

		// final level?
		if (CurrentPlanet == 6 &&
		    CurrentLevel == 7)
		{
			// This pair loads "3dmap" rather than letting GetNextLevel advance or wrap.
			Application.LoadLevel("3dmap");
			return;
		}

		// CurrentPlanet and CurrentLevel are advanced by ref before the load, so they already name
		// the new level.
		string levelName = m_LevelList.GetNextLevel(ref CurrentPlanet, ref CurrentLevel);

		LoadLevel(levelName);
	}

	public void LoadLevel(int iPlanet, int iLevel)
	{
		CurrentPlanet = iPlanet;
		CurrentLevel = iLevel;
		LoadLevel(m_LevelList.GetLevelName(CurrentPlanet, CurrentLevel));
	}

	public void LoadLevel(string levelName)
	{
		Application.LoadLevel(levelName);
	}

	public bool Paused()
	{
		return m_bPaused;
	}

	public void SetPaused(bool bFlag)
	{
		m_bPaused = bFlag;
		if (Paused())
		{
			// A timeScale of 0 makes Time.deltaTime zero, which freezes the timers driven by it,
			// such as BonusStar and Spawner.
			Time.timeScale = 0.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}
}
