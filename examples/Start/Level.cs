/*
 * Builds level 1-2 in code for the scene loader. Make creates each object at a game-space point
 * with a square size, both mapped through Scale2D, and adds its components by type name. Prefab
 * passes such an object to Engine.Prefab and keeps its Transform. Build makes the troop, selection
 * ring, selection beam and health-text prefabs first and stores them in the static fields, because
 * Building copies those fields into every building it makes; a building made before those lines
 * run gets null prefabs. MoveCursor is not part of the scene: Program calls it each frame to steer
 * the controller stick.
 */
using System;
using UnityEngine;

// What a level scene holds, built in code as Unity would load it from the scene: positions and sizes are in
// the game's 480x320 space.
public static class Level
{
	static Transform s_Troop;
	static Transform s_SelectionRing;
	static Transform s_SelectionBeam;
	static Transform s_HealthText;

	public static GameObject Make(string name, float x, float y, float size, params Type[] components)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.transform.position = Scale2D.WorldPosition(new Vector3(x, y, 0));
		// size becomes both the x and y scale and z stays 1; a building, for example, passes (40,
		// 40, 1) to Scale2D.Scale.
		gameObject.transform.localScale = Scale2D.Scale(new Vector3(size, size, 1));
		foreach (Type component in components)
		{
			// Each type is added by its short name, which GameObject.AddComponent(string) resolves
			// through Engine.FindType. Components go in the order given, after the Transform the
			// constructor adds first.
			gameObject.AddComponent(component.Name);
		}
		return gameObject;
	}

	public static Transform Prefab(string name, float size, params Type[] components)
	{
		// The object is made at game point (0, 0); only the Transform of what Engine.Prefab
		// returns is kept.
		return Engine.Prefab(Make(name, 0, 0, size, components)).transform;
	}

	public static TextMesh Text(string name, Transform parent)
	{
		GameObject text = Make(name, 0, 0, 1, typeof(MeshRenderer), typeof(TextMesh));
		// Setting parent keeps the text's world position, Scale2D.WorldPosition of (0, 0), and
		// from then on the text keeps that offset as the parent moves.
		text.transform.parent = parent;
		return text.GetComponent<TextMesh>();
	}

	public static UIButton Button(string name, float x, float y, Transform parent)
	{
		GameObject button = Make(name, x, y, 30, typeof(MeshRenderer), typeof(UIButton));
		// The parent is set after the button is placed, so the button stays at its mapped (x, y);
		// ButtonPause, for example, keeps its offset from ScreenGameplay to the mapped (460, 300).
		button.transform.parent = parent;
		return button.GetComponent<UIButton>();
	}

	public static T Building<T>(string name, int team, float x, float y, int maxHealth) where T : BaseBuilding
	{
		GameObject house = Make(name, x, y, 40, typeof(Sprite), typeof(BoxCollider), typeof(T));
		// Program's Report finds buildings through this tag.
		house.tag = "House";
		T building = house.GetComponent<T>();
		building.iTeam = team;
		building.iMaxHealth = maxHealth;
		// Nine material slots, all left null here.
		building.textures = new Material[9];
		building.CantAttackList = new BaseBuilding[0];
		// These are copied from the statics, so Build must have set them first.
		building.prefabTroop = s_Troop;
		building.prefabSelectionRing = s_SelectionRing;
		building.prefabSelectionBeam = s_SelectionBeam;
		building.prefabHealhText = s_HealthText;
		return building;
	}

	static T Ability<T>(string name, float x, Transform parent) where T : AbilityButton
	{
		// Every ability button sits at game y 20; only x differs between them.
		UIButton button = Button(name, x, 20, parent);
		T ability = button.gameObject.AddComponent<T>();
		// The ring, icon and glow share the button's point, sized 30, 20 and 34. They are
		// top-level objects: nothing parents them to the button or the screen.
		ability.PowerRingSprite = Make(name + "Ring", x, 20, 30, typeof(Sprite)).GetComponent<Sprite>();
		ability.PowerIcon = Make(name + "Icon", x, 20, 20, typeof(Sprite)).GetComponent<Sprite>();
		ability.GlowRingSprite = Make(name + "Glow", x, 20, 34, typeof(Sprite)).GetComponent<Sprite>();
		return ability;
	}

	// pushes the controller's stick towards a point; true once the cursor is over it
	public static bool MoveCursor(Vector3 target)
	{
		// Needs an active object tagged OuyaTarget that has a Sprite; without one the lookup gives
		// null and the call throws.
		Vector3 offset = target - GameObject.FindGameObjectWithTag("OuyaTarget").GetComponent<Sprite>().position;
		// Each axis gets -1, 0 or 1: 0 within 4 units, else the sign of the offset. Example:
		// cursor (200, 158), target (120, 160) gives offset (-80, 2), so LX is -1, LY is 0, and
		// the result is false.
		OuyaInput.SetAxis(OuyaAxis.LX, Mathf.Abs(offset.x) < 4.0f ? 0.0f : Math.Sign(offset.x));
		OuyaInput.SetAxis(OuyaAxis.LY, Mathf.Abs(offset.y) < 4.0f ? 0.0f : Math.Sign(offset.y));
		return Mathf.Abs(offset.x) < 4.0f && Mathf.Abs(offset.y) < 4.0f;
	}

	// level 1-2: your building, an enemy's and a neutral one, and the screens that run it
	public static void Build()
	{
		// Camera.main looks the camera up by this tag.
		Make("Main Camera", 240, 160, 1, typeof(Camera)).tag = "MainCamera";

		s_Troop = Prefab("Troop", 8, typeof(Sprite), typeof(Troop));
		s_Troop.tag = "Troop";
		// Ten material slots, all left null.
		s_Troop.GetComponent<Troop>().textures = new Material[10];
		s_Troop.GetComponent<Troop>().fMovementSpeed = 60.0f;
		s_Troop.GetComponent<Troop>().prefabBlood = Prefab("Blood", 8, typeof(Sprite), typeof(TimedDestroy));
		s_SelectionRing = Prefab("SelectionRing", 48, typeof(MeshRenderer));
		s_SelectionBeam = Prefab("SelectionBeam", 4, typeof(MeshRenderer));
		s_HealthText = Prefab("HealthText", 1, typeof(MeshRenderer), typeof(TextMesh));

		GameObject background = Make("Background", 240, 160, 480, typeof(GamePlay), typeof(Controls), typeof(WinLose));
		background.GetComponent<GamePlay>().Level = 1;
		Controls controls = background.GetComponent<Controls>();
		controls.prefabTargetRing = Prefab("TargetRing", 48, typeof(MeshRenderer));
		// The explosion is made before the missile so the missile prefab can hold it; it plays its
		// 8 frames on start.
		Transform explosion = Prefab("Explosion", 64, typeof(Sprite), typeof(MissileExplosion));
		explosion.GetComponent<Sprite>().Frames = 8;
		explosion.GetComponent<Sprite>().PlayOnStart = true;
		controls.prefabMissile = Prefab("Missile", 16, typeof(Sprite), typeof(Missile));
		controls.prefabMissile.GetComponent<Missile>().prefabExplosion = explosion;
		controls.prefabMissile.GetComponent<Missile>().prefabShadow = Prefab("MissileShadow", 16, typeof(Sprite), typeof(MissileShadow));
		controls.prefabIonCannon = Prefab("IonCannon", 20, typeof(Sprite), typeof(IonCannon));
		controls.prefabIonCannon.GetComponent<IonCannon>().prefabScorch = Prefab("Scorch", 16, typeof(Sprite));
		controls.prefabIonCannon.GetComponent<IonCannon>().prefabScorch.tag = "IonScorch";
		controls.prefabNuke = Prefab("Nuke", 1, typeof(Nuke));

		ScreenGameplay gameplay = Make("ScreenGameplay", 240, 160, 1, typeof(ScreenGameplay)).GetComponent<ScreenGameplay>();
		gameplay.buttonPause = Button("ButtonPause", 460, 300, gameplay.transform);
		// Order is missile, ion cannon, nuke, at x 400, 430 and 460. Each entry is the UIButton on
		// the object that Ability made.
		gameplay.buttonAbilties = new UIButton[]
		{
			Ability<AbilityButtonMissile>("ButtonMissile", 400, gameplay.transform).GetComponent<UIButton>(),
			Ability<AbilityButtonIonCannon>("ButtonIonCannon", 430, gameplay.transform).GetComponent<UIButton>(),
			Ability<AbilityButtonNuke>("ButtonNuke", 460, gameplay.transform).GetComponent<UIButton>(),
		};
		gameplay.textEnergy = Text("TextEnergy", gameplay.transform);
		gameplay.textAttackForce = Text("TextAttackForce", gameplay.transform);

		ScreenPaused paused = Make("ScreenPaused", 240, 160, 1, typeof(Sprite), typeof(ScreenPaused)).GetComponent<ScreenPaused>();
		paused.OnscreenPosition = new Vector3(240, 160, 0);
		paused.buttonResume = Button("ButtonResume", 180, 160, paused.transform);
		paused.buttonRestart = Button("ButtonRestart", 240, 160, paused.transform);
		paused.buttonMap = Button("ButtonMap", 300, 160, paused.transform);
		paused.header = Make("Header", 240, 260, 60, typeof(MeshRenderer));
		paused.header.transform.parent = paused.transform;
		// The pause screen begins hidden: its state is set and it is moved to the OffscrenPosition
		// it reports.
		paused.m_State = ScreenBase.ScreenState.STATE_HIDDEN;
		paused.transform.position = paused.OffscrenPosition;

		ScreenCountdown countdown = Make("ScreenCountdown", 240, 160, 100, typeof(Sprite), typeof(ScreenCountdown)).GetComponent<ScreenCountdown>();
		countdown.spriteCountdown = countdown.GetComponent<Sprite>();
		countdown.spriteCountdown.Frames = 3;
		countdown.OnscreenPosition = new Vector3(240, 160, 0);

		// Program looks up "Yours" and "Enemy" by these names, so the names must stay as they are.
		Building<BaseBuilding>("Yours", 1, 120, 160, 30);
		Building<BaseBuilding>("Enemy", 2, 360, 160, 10);
		Building<BaseBuilding>("Neutral", 0, 240, 260, 10);
	}
}
