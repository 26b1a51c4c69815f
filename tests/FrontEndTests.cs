/*
 * Front-end screens are built in code and played through with clicks, controller presses and saved
 * PlayerPrefs: splash, intro, 3D planet map, level select, planet complete, summary and the cross
 * map. Scene registers a target level without building it, so a test can check which name
 * Application.loadedLevelName reports after a load. Map builds the map scene several tests share,
 * and TheMap and TheLevelSelect find its two screens. Progress comes from PlayerPrefs keys such as
 * PlanetReached, LevelReached and the Star keys, set before the map loads.
 */
using UnityEngine;
using Xunit;

public class FrontEndTests : Host
{
	// the 3D map scene; the level select comes first, as the map's Start sets it up
	static void Map()
	{
		// Tagged MainCamera so Camera.main finds it.
		Level.Make("Main Camera", 240, 160, 1, typeof(Camera)).tag = "MainCamera";
		ScreenLevelSelect select = Level.Make("Screen_LevelSelect", 240, 160, 1, typeof(ScreenLevelSelect)).GetComponent<ScreenLevelSelect>();
		GameObject button = Level.Make("LevelButton", 0, 0, 30, typeof(Sprite), typeof(UIButton), typeof(LevelButton));
		LevelButton levelButton = button.GetComponent<LevelButton>();
		levelButton.spritePadlock = Child("Padlock", button.transform, 0, 0, typeof(MeshRenderer)).transform;
		levelButton.spriteLevelNumber = Child("Number", button.transform, 0, 0, typeof(Sprite)).GetComponent<Sprite>();
		levelButton.starsOn = new Transform[3];
		levelButton.starsOff = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			levelButton.starsOn[i] = Child("StarOn" + i, button.transform, 0, 0, typeof(MeshRenderer)).transform;
			levelButton.starsOff[i] = Child("StarOff" + i, button.transform, 0, 0, typeof(MeshRenderer)).transform;
		}
		select.prefabLevelButton = Engine.Prefab(button).transform;
		select.buttonLevels = new UIButton[8];
		select.levelButtonDummies = new Transform[8];
		for (int i = 0; i < 8; i++)
		{
			// Eight dummies in two rows of four, 80 apart: x = 120 + 80·(i mod 4), y = 200 − 80·(i
			// div 4). Dummy 1 sits at 200, 200, the point a later test clicks to load level 1;
			// dummy 5 sits at 200, 120.
			select.levelButtonDummies[i] = Level.Make("Dummy" + i, 120 + 80 * (i % 4), 200 - 80 * (i / 4), 30, typeof(Sprite)).transform;
		}
		select.buttonBack = Level.Button("ButtonBack", 40, 40, select.transform);
		select.ouyaBackIcon = Child("BackIcon", select.transform, 40, 20, typeof(MeshRenderer)).transform;
		select.selectionHighlight = Child("Highlight", select.transform, 0, 0, typeof(MeshRenderer)).transform;

		ScreenMap map = Level.Make("Screen_Map", 240, 160, 1, typeof(ScreenMap)).GetComponent<ScreenMap>();
		map.buttonNextPlanet = Level.Button("ButtonNext", 460, 160, map.transform);
		map.buttonPreviousPlanet = Level.Button("ButtonPrevious", 20, 160, map.transform);
		map.buttonAttack = Level.Button("ButtonAttack", 240, 40, map.transform);
		map.buttonUpgrade = Level.Button("ButtonUpgrade", 420, 300, map.transform);
		map.attackButtonOuyaIcon = Child("AttackIcon", map.transform, 240, 20, typeof(MeshRenderer)).transform;
		map.camera3D = Level.Make("Camera3D", 0, 0, 1, typeof(Camera)).GetComponent<Camera>();
		map.textPlanetName = Level.Text("PlanetName", map.transform);
		map.textPlanetCompletion = Level.Text("PlanetCompletion", map.transform);
		map.textStarsCollected = Level.Text("StarsCollected", map.transform);
		map.Planets = new Transform[8];
		for (int i = 0; i < 8; i++)
		{
			// Planets stand 100 apart on x, so the camera's x can be checked against the current
			// planet's. Numbers are 0-based and names 1-based.
			map.Planets[i] = Level.Make("Planet" + i, 100 * i, 0, 50, typeof(PlanetInfo), typeof(Rotate3DMap)).transform;
			map.Planets[i].GetComponent<PlanetInfo>().Number = i;
			map.Planets[i].GetComponent<PlanetInfo>().Name = "Planet" + (i + 1);
		}
		// A moon under planet 0, whose rotation a test expects to keep changing after the map has
		// moved away from that planet.
		Child("Moon", map.Planets[0], 0, 0, typeof(RotatePlanet));
		map.sectorMesh = Level.Make("Sector", 0, 0, 10, typeof(MeshRenderer)).transform;
		map.SectorMeshOffsets = new Vector3[7];
		map.Splash = Level.Make("Splash", 240, 160, 480, typeof(MeshRenderer)).transform;
		TextPanel panel = Level.Make("TextPanel", 240, 160, 100, typeof(TextPanel)).GetComponent<TextPanel>();
		panel.textMesh = Level.Text("Text", panel.transform);
		panel.Text = new[] { "Pick a planet", "Pick a level" };
		panel.IgnoreTouches = true;
		// The tutorial panel starts inactive. Tests expect its first line on a first play and its
		// second once the level select opens.
		panel.gameObject.SetActiveRecursively(false);
		map.textPanel = panel.transform;
	}

	static ScreenMap TheMap { get { return Find<ScreenMap>("Screen_Map"); } }

	static ScreenLevelSelect TheLevelSelect { get { return Find<ScreenLevelSelect>("Screen_LevelSelect"); } }

	[Fact]
	public void TheSplashShowsAfterItsBlackDelayThenOLoadsTheIntro()
	{
		Scene("intro");
		Load("splash", () => Level.Make("Splash", 240, 160, 480, typeof(MeshRenderer), typeof(Splash)));
		// After 1 s the splash is still black and O is ignored. By 1.5 s it shows, and O loads the
		// intro.
		Run(1);
		Assert.False(Find<Renderer>("Splash").enabled);
		Press(OuyaButton.O);
		Assert.Equal("splash", Application.loadedLevelName);
		Run(0.5f);
		Assert.True(Find<Renderer>("Splash").enabled);
		Press(OuyaButton.O);
		Assert.Equal("intro", Application.loadedLevelName);
		Assert.True(GameManager.Instance.ShowSplash());
	}

	[Fact]
	public void TheIntroGoesToTheMapOnceItsAnimationEndsOrOnAClickAfterTheForcedWatchTime()
	{
		Scene("3dmap");
		Load("intro", () =>
		{
			AnimationClip clip = new AnimationClip();
			clip.name = "Take 001";
			clip.length = 3;
			Level.Make("Intro", 240, 160, 480, typeof(Intro), typeof(Animation)).GetComponent<Animation>().clip = clip;
		});
		// The 3 s clip alone does not trigger the switch: it comes between 4.9 and 5.1 s.
		Run(4.9f);
		Assert.Equal("intro", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("3dmap", Application.loadedLevelName);

		Application.LoadLevel("intro");
		// The mouse is held from the restart, and the click only counts after the forced watch
		// time, between 0.9 and 1.1 s.
		Engine.Mouse(new Vector3(10, 10, 0), true);
		Run(0.9f);
		Assert.Equal("intro", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("3dmap", Application.loadedLevelName);
	}

	[Fact]
	public void OnFirstPlayTheMapShowsItsTutorialAndTheFirstPlanetAndAttackOpensTheLevelSelect()
	{
		GameManager.Instance.ShowSplash(true);
		Load("3dmap", Map);
		// ShowSplash(true) marks a first play. At 0.5 s planet one shows with no saved progress,
		// next and previous are hidden, the tutorial reads its first line and the splash is half
		// faded. By 1.1 s the splash is gone.
		Run(0.5f);
		Assert.Equal("1. Planet1 - 0", TheMap.textPlanetName.text);
		Assert.Equal("0 / 8 Completed", TheMap.textPlanetCompletion.text);
		Assert.Equal("0 / 191", TheMap.textStarsCollected.text);
		Assert.Null(GameObject.Find("ButtonNext"));
		Assert.Null(GameObject.Find("ButtonPrevious"));
		Assert.Equal("Pick a planet", Find<TextPanel>("TextPanel").textMesh.text);
		Assert.NotNull(GameObject.Find("ButtonUpgrade"));
		Assert.InRange(Find<Renderer>("Splash").material.color.a, 0.3f, 0.7f);
		Assert.Null(GameObject.Find("LevelButton(Clone)"));
		Run(0.6f);
		Assert.Null(GameObject.Find("Splash"));

		Press(OuyaButton.O);
		Run(0.1f);
		Assert.Equal(ScreenBase.ScreenState.STATE_ACTIVE, TheLevelSelect.m_State);
		Assert.NotNull(GameObject.Find("LevelButton(Clone)"));
		Assert.Equal("Pick a level", Find<TextPanel>("TextPanel").textMesh.text);
	}

	[Fact]
	public void NextAndPreviousPlanetMoveTheCameraAndSpinOnlyTheCurrentPlanet()
	{
		// Saved progress: planet index 1 and level 3 reached, plus two stars under different keys.
		// The map reads these as "2. Planet2 - 3", three of eight completed and 2 stars.
		PlayerPrefs.SetInt("FirstPlayMenu", 0);
		PlayerPrefs.SetInt("PlanetReached", 1);
		PlayerPrefs.SetInt("LevelReached", 3);
		PlayerPrefs.SetInt("StarTime0-0", 1);
		PlayerPrefs.SetInt("StarBonus1-2", 1);
		Load("3dmap", Map);
		Run(0.1f);
		Assert.Equal("2. Planet2 - 3", TheMap.textPlanetName.text);
		Assert.Equal("3 / 8 Completed", TheMap.textPlanetCompletion.text);
		Assert.Equal("2 / 191", TheMap.textStarsCollected.text);
		Quaternion moon = GameObject.Find("Moon").transform.localRotation;

		// RT moves to planet 2, which is still locked, so there is no attack button, and only that
		// planet's Rotate3DMap is enabled.
		Press(OuyaButton.RT);
		Run(1.1f);
		Assert.Equal(2, TheMap.CurrentPlanet);
		Assert.Equal("3. Planet3", TheMap.textPlanetName.text);
		Assert.Equal("LOCKED", TheMap.textPlanetCompletion.text);
		Assert.Null(GameObject.Find("ButtonAttack"));
		Assert.Equal(TheMap.Planets[2].position.x, TheMap.camera3D.transform.position.x);
		Assert.Equal(new[] { false, false, true, false }, System.Array.ConvertAll(TheMap.Planets, p => p.GetComponent<Rotate3DMap>().enabled)[0..4]);
		Assert.NotEqual(moon.w, GameObject.Find("Moon").transform.localRotation.w);
		Quaternion current = TheMap.Planets[2].localRotation;
		Quaternion other = TheMap.Planets[3].localRotation;
		Run(0.5f);
		Assert.NotEqual(current.w, TheMap.Planets[2].localRotation.w);
		Assert.Equal(other.w, TheMap.Planets[3].localRotation.w);

		// A left stick held for 0.1 s steps back to planet 1.
		OuyaInput.SetAxis(OuyaAxis.LX, -1);
		Run(0.1f);
		OuyaInput.SetAxis(OuyaAxis.LX, 0);
		Assert.Equal(1, TheMap.CurrentPlanet);
		// From planet 1, six presses reach the last index, 7. The seventh must leave it there, so
		// the text shows the eighth planet's Coming Soon name.
		for (int i = 0; i < 7; i++)
		{
			Press(OuyaButton.RT);
		}
		Assert.Equal("8. Coming Soon!", TheMap.textPlanetName.text);

		// U on the map logs a purchase request.
		Press(OuyaButton.U);
		Run(0.1f);
		Assert.Contains("Requesting purchase...", Log.ToString());
	}

	[Fact]
	public void TheLevelSelectUnlocksReachedLevelsMovesItsSelectionInsideTheGridAndLoadsTheLevel()
	{
		// LevelReached 2 unlocks buttons 0 to 2 and makes 2 the starting selection.
		// StarCaptured0-1 lights only the second star of button 1.
		PlayerPrefs.SetInt("FirstPlayMenu", 0);
		PlayerPrefs.SetInt("LevelReached", 2);
		PlayerPrefs.SetInt("StarCaptured0-1", 1);
		Scene("1-2");
		Load("3dmap", Map);
		Run(0.1f);
		Press(OuyaButton.O);
		LevelButton[] buttons = System.Array.ConvertAll(TheLevelSelect.buttonLevels, b => b.GetComponent<LevelButton>());
		Assert.True(buttons[2].Unlocked());
		Assert.False(buttons[3].Unlocked());
		Assert.True(buttons[3].spritePadlock.gameObject.active);
		Assert.True(buttons[1].starsOn[1].gameObject.active);
		Assert.False(buttons[1].starsOn[0].gameObject.active);
		Assert.Equal(2, TheLevelSelect.iCurrentSelection);

		// From 2 in the top row, right reaches locked 3, down reaches locked 6 and up leaves the
		// grid, so each press must keep the selection at 2.
		foreach (KeyCode key in new[] { KeyCode.RightArrow, KeyCode.DownArrow, KeyCode.UpArrow })
		{
			Engine.Key(key);
			Run(0.1f);
			Assert.Equal(2, TheLevelSelect.iCurrentSelection);
		}
		// 0.6 s of left stick steps two places left to 0, and the left arrow cannot go past it.
		OuyaInput.SetAxis(OuyaAxis.LX, -1);
		Run(0.6f);
		OuyaInput.SetAxis(OuyaAxis.LX, 0);
		Assert.Equal(0, TheLevelSelect.iCurrentSelection);
		Engine.Key(KeyCode.LeftArrow);
		Run(0.1f);
		Assert.Equal(0, TheLevelSelect.iCurrentSelection);

		// A hides the level select and brings back the map's next button. O reopens it, and the
		// click on dummy 1 loads 1-2 as level 1.
		Press(OuyaButton.A);
		Run(0.1f);
		Assert.Equal(ScreenBase.ScreenState.STATE_HIDDEN, TheLevelSelect.m_State);
		Assert.NotNull(GameObject.Find("ButtonNext"));
		Press(OuyaButton.O);
		Click(200, 200);
		Assert.Equal("1-2", Application.loadedLevelName);
		Assert.Equal(1, GameManager.Instance.CurrentLevel);
	}

	[Fact]
	public void FromTheThirdPlanetOnAnUnpaidLevelSelectAsksTheStoreAndLoadsNothing()
	{
		// PlanetReached 2 opens the map on the third planet. The first O opens the level select;
		// the second picks a level, which only requests the purchase.
		PlayerPrefs.SetInt("FirstPlayMenu", 0);
		PlayerPrefs.SetInt("PlanetReached", 2);
		Scene("3-1");
		Load("3dmap", Map);
		Run(0.1f);
		Press(OuyaButton.O);
		Press(OuyaButton.O);
		Run(0.1f);
		Assert.Equal("3dmap", Application.loadedLevelName);
		Assert.Contains("Requesting purchase...", Log.ToString());
	}

	static void PlanetSaved()
	{
		ScreenPlanetComplete screen = Level.Make("PlanetComplete", 240, 160, 300, typeof(MeshRenderer), typeof(ScreenPlanetComplete)).GetComponent<ScreenPlanetComplete>();
		// Seven images indexed by planet; the last is the full-game offer.
		screen.ImageFiles = new[] { "Images/PlanetSaved", "Images/PlanetSaved", "Images/PlanetSaved", "Images/PlanetSaved", "Images/PlanetSaved", "Images/PlanetSaved", "Images/FullGame" };
		screen.tapText = Level.Make("TapText", 240, 40, 30, typeof(MeshRenderer)).transform;
		screen.panel = Level.Make("Panel", 240, 160, 30, typeof(MeshRenderer)).transform;
		screen.prefabFireworks = new[] { ((GameObject)Resources.Load("Prefabs/UI/TransitionExplosion")).transform };
	}

	[Fact]
	public void ThePlanetCompleteScreenShowsThePlanetAndFireworksAndAClickAfterItsDelayGoesOn()
	{
		Scene("2-1");
		GameManager.Instance.Init();
		// Planet 0, level 7: the complete screen for the first planet, after which 2-1 is next.
		GameManager.Instance.SetCurrentPlanetdAndLevel(0, 7);
		Load("_PlanetSaved", PlanetSaved);
		// A click 1 s in is ignored; another after 2 s goes on to 2-1.
		Run(1);
		Assert.Equal("PlanetSaved", Find<Renderer>("PlanetComplete").material.mainTexture.name);
		Assert.NotNull(GameObject.Find("Panel"));
		Assert.InRange(Find<Sprite>("TransitionExplosion(Clone)").position.x, 0, 480);
		Click(240, 160);
		Assert.Equal("_PlanetSaved", Application.loadedLevelName);
		Run(1);
		Click(240, 160);
		Assert.Equal("2-1", Application.loadedLevelName);
	}

	[Fact]
	public void AfterTheSecondPlanetUnpaidThePlanetCompleteScreenOffersThePurchase()
	{
		Scene("3dmap");
		Scene("3-1");
		GameManager.Instance.Init();
		// Planet index 1, unpaid, shows the full-game image and no panel. U asks the store, which
		// cancels, and O returns to 3dmap.
		GameManager.Instance.SetCurrentPlanetdAndLevel(1, 7);
		Load("_PlanetSaved", PlanetSaved);
		Assert.Equal("FullGame", Find<Renderer>("PlanetComplete").material.mainTexture.name);
		Assert.Null(GameObject.Find("Panel"));
		Run(0.1f);
		Press(OuyaButton.U);
		Run(2);
		Assert.Contains("OuyaPurchaseOnCancel", Log.ToString());
		Press(OuyaButton.O);
		Assert.Equal("3dmap", Application.loadedLevelName);

		Application.LoadLevel("_PlanetSaved");
		// A purchase success while the screen shows loads the third planet's first level.
		GameManager.Instance.OuyaPurchaseOnSuccess(null);
		Run(0.1f);
		Assert.Equal("3-1", Application.loadedLevelName);
	}

	[Fact]
	public void TheSummaryPanelCentresItselfAndAClickUnpausesAndLoadsTheMap()
	{
		Scene("3dmap");
		// The game is paused beforehand, so the click must restore timeScale 1 as it loads 3dmap.
		GameManager.Instance.SetPaused(true);
		Load("summary", () => Level.Make("SummaryPanel", 0, 0, 100, typeof(Sprite), typeof(SummaryPanel)));
		Run(0.1f);
		Assert.Equal(new Vector3(240, 160, 10), Find<Sprite>("SummaryPanel").position);
		Click(10, 10);
		Assert.Equal("3dmap", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void CrossesShowAndLoadTheirLevelOnlyUpToTheUnlockedLevel()
	{
		Scene("1-2");
		Scene("1-3");
		// With UnlockedLevel 1, only Cross1 (LevelIndex 1) is shown and clickable. The click on
		// Cross2 at 200, 100 leaves map loaded.
		PlayerPrefs.SetInt("UnlockedLevel", 1);
		Load("map", () =>
		{
			Level.Make("Main Camera", 240, 160, 1, typeof(Camera)).tag = "MainCamera";
			for (int i = 1; i <= 2; i++)
			{
				Cross cross = Level.Make("Cross" + i, 100 * i, 100, 20, typeof(MeshRenderer), typeof(Cross)).GetComponent<Cross>();
				cross.LevelIndex = i;
				cross.LevelName = "1-" + (i + 1);
			}
		});
		Run(0.1f);
		Assert.True(Find<Renderer>("Cross1").enabled);
		Assert.False(Find<Renderer>("Cross2").enabled);
		Click(200, 100);
		Assert.Equal("map", Application.loadedLevelName);
		Click(100, 100);
		Assert.Equal("1-2", Application.loadedLevelName);
	}
}
