/*
 * Gameplay is checked on the default level from Level.Build, where Yours, Enemy and Neutral
 * already stand: start-up, selection and sending troops, capture, health, special buildings,
 * hazards, abilities, pause and the bonus star. Most tests enter gameplay through Play and add
 * buildings or hazards in its callback. They then feed controller input and compare troop counts,
 * health and energy after timed runs. The Troops helper places troops directly, to test what kills
 * them.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Host
{
	static BaseBuilding Yours { get { return Find<BaseBuilding>("Yours"); } }
	static BaseBuilding Enemy { get { return Find<BaseBuilding>("Enemy"); } }

	static GamePlay Background { get { return Find<GamePlay>("Background"); } }

	[Fact]
	public void TheLevelStartsThroughItsTextPanelAndCountdown()
	{
		Load("1-2", () =>
		{
			Level.Build();
			Find<GamePlay>("Background").EnergyStartValue = 10;
			// The countdown screen is forced hidden so the text panel runs first. StartCountDownAt
			// 1 starts the countdown on the second line, and DestroyAt 2 removes the panel on the
			// third.
			Find<ScreenCountdown>("ScreenCountdown").m_State = ScreenBase.ScreenState.STATE_HIDDEN;
			TextPanel panel = Level.Make("TextPanel", 240, 160, 100, typeof(TextPanel)).GetComponent<TextPanel>();
			panel.textMesh = Level.Text("Text", panel.transform);
			panel.Text = new[] { "Welcome", "Get ready", "Go" };
			panel.StartCountDownAt = 1;
			panel.DestroyAt = 2;
		});
		Run(1.1f);
		Assert.Equal("Welcome", Find<TextPanel>("TextPanel").textMesh.text);
		Assert.Equal(10, Stats.Instance.Energy());
		Assert.Equal("music_planet1", BDAudioManager.Instance.GetComponent<AudioSource>().clip.name);

		// O moves to "Get ready", which starts the countdown. 1.1 s later its sprite is on frame
		// 1, and gameplay has not begun.
		Press(OuyaButton.O);
		Assert.Equal("Get ready", Find<TextPanel>("TextPanel").textMesh.text);
		Run(1.1f);
		Assert.Equal(1, Find<Sprite>("ScreenCountdown").CurrentFrame);
		Assert.Equal(GameState.GAME_STATE.STATE_NONE, GameState.Instance.State());

		// A click moves to the third line and so removes the panel; 2.1 s more ends the countdown.
		Click(10, 10);
		Assert.Null(GameObject.Find("TextPanel"));
		Run(2.1f);
		Assert.Equal(GameState.GAME_STATE.STATE_GAMEPLAY, GameState.Instance.State());
		Assert.Equal(ScreenBase.ScreenState.STATE_ACTIVE, Find<ScreenGameplay>("ScreenGameplay").m_State);
		Assert.Null(GameObject.Find("ScreenCountdown"));
	}

	[Fact]
	public void TheStickAndRightTriggerSendHalfOfEachSelectedBuildingAsTroops()
	{
		Play(() => Level.Building<BaseBuilding>("Yours2", 1, 120, 80, 10));
		Transform cursor = GameObject.FindGameObjectWithTag("OuyaTarget").transform;
		// Holding the stick up for 6 s pushes the cursor to the top edge, y 320.
		OuyaInput.SetAxis(OuyaAxis.LY, 1);
		Run(6);
		Assert.Equal(320, cursor.GetComponent<Sprite>().position.y, 3);

		MoveCursor(120, 160);
		// RT over Yours selects it, and the attack force shows half of Yours, 15.
		OuyaInput.SetButton(OuyaButton.RT, true);
		Run(0.1f);
		Assert.True(Yours.Selected());
		Assert.Equal("15", Find<ScreenGameplay>("ScreenGameplay").textAttackForce.text);
		// Released over empty ground, no troops are sent and the selection clears.
		MoveCursor(240, 60);
		OuyaInput.SetButton(OuyaButton.RT, false);
		Run(0.1f);
		Assert.False(Yours.Selected());
		Assert.Equal(0, Count("Troop"));

		MoveCursor(120, 160);
		OuyaInput.SetButton(OuyaButton.RT, true);
		// Dragging over Yours2 adds half of its 10: 15 + 5 = 20. Released over Enemy, the ring
		// sits on it at z − 1, 20 troops go out and Yours keeps about 15.
		MoveCursor(120, 80);
		Assert.Equal("20", Find<ScreenGameplay>("ScreenGameplay").textAttackForce.text);
		MoveCursor(360, 160);
		GameObject ring = GameObject.Find("TargetRing(Clone)");
		Assert.True(ring.renderer.enabled);
		Assert.Equal(Enemy.transform.position + new Vector3(0, 0, -1), ring.transform.position);
		OuyaInput.SetButton(OuyaButton.RT, false);
		Run(0.1f);
		Assert.Equal(20, Count("Troop"));
		Assert.InRange(Yours.Health(), 15, 16);
		Assert.False(Yours.Selected());
	}

	[Fact]
	public void ArrivingTroopsCaptureAnEnemyBuildingWithItsEffect()
	{
		Play();
		Yours.LaunchAttack(Enemy.transform);
		RunUntil(() => Enemy.Team() == 1);
		Assert.NotNull(GameObject.Find("CaptureEffectMarine(Clone)"));
	}

	[Fact]
	public void OwnBuildingsRegainHealthAndTroopsReinforceThemUpToTheirMaximum()
	{
		Play(() => Level.Building<BaseBuilding>("Yours2", 1, 120, 80, 10));
		// Half of Yours, 15, goes to Yours2, which is already at its maximum of 10. 3 s later
		// Yours2 is still at 10, Yours has regained to 17 or 18, and Enemy is untouched at 10.
		Yours.LaunchAttack(Find<BaseBuilding>("Yours2").transform);
		Assert.Equal(15, Yours.Health());
		Run(3);
		Assert.Equal(10, Find<BaseBuilding>("Yours2").Health());
		Assert.InRange(Yours.Health(), 17, 18);
		Assert.Equal(10, Enemy.Health());
	}

	[Fact]
	public void LosingACaptureLosesBuildingIsADefeatAndADestroyOnCapturedOneGoes()
	{
		Play(() =>
		{
			// A team-1 fort with 4 that loses the game when captured and is removed at that point.
			BaseBuilding fort = Level.Building<BaseBuilding>("Fort", 1, 300, 100, 4);
			fort.CaptureLoses = true;
			fort.DestroyOnCaptured = true;
		});
		Enemy.LaunchAttack(Find<BaseBuilding>("Fort").transform);
		// Within 5 s the fort is gone while Yours stays team 1; the defeat summary appears one run
		// later.
		RunUntil(() => GameObject.Find("Fort") == null, 5);
		Assert.Equal(1, Yours.Team());
		Run(0.1f);
		Assert.NotNull(GameObject.Find("SummaryPanel_Defeat(Clone)"));
		Assert.Equal(GameState.GAME_STATE.STATE_LEVEL_SUMMARY_DEFEAT, GameState.Instance.State());
	}

	[Fact]
	public void AnOwnedPowerBuildingAddsEnergyEachTick()
	{
		Play(() =>
		{
			// Two power buildings each tick once a second; the test expects +10 over 2 s with the
			// enemy's building adding nothing.
			Level.Building<PowerBuilding>("Power", 1, 240, 60, 10).TickDelay = 1;
			Level.Building<PowerBuilding>("EnemyPower", 2, 300, 60, 10).TickDelay = 1;
		});
		int iEnergy = Stats.Instance.Energy();
		Run(2);
		Assert.Equal(iEnergy + 10, Stats.Instance.Energy());
	}

	[Fact]
	public void ATowerShootsEnemyTroopsInRange()
	{
		Play(() =>
		{
			BuildingTower tower = Level.Building<BuildingTower>("Tower", 2, 240, 100, 10);
			tower.Range = 100;
			tower.ReloadTime = 0.1f;
			tower.prefabProjectile = Level.Prefab("Projectile", 4, typeof(Sprite), typeof(TowerProjectile));
			tower.prefabProjectile.GetComponent<TowerProjectile>().Speed = 300;
		});
		// Team-1 troops 60 units from the tower, within its Range of 100, are shot. Its own team-2
		// troops and the team-1 troops 200 away are not, leaving 4 troops, 2 of them team 1.
		Troops(3, 1, 240, 160);
		Troops(2, 2, 250, 160);
		Troops(2, 1, 240, 300);
		Run(2);
		Assert.Equal(4, Count("Troop"));
		Assert.Equal(2, TroopsOf(1));
	}

	[Fact]
	public void AMolehillSendsItsTroopsAtItsTargetOrAnOwnedBuildingAndGoes()
	{
		Play(() =>
		{
			foreach (string name in new[] { "Molehill", "MolehillAtNeutral" })
			{
				// Two molehills of six troops each: one aimed at Neutral, which is left at 4, and
				// one without a target. Both are gone after 3 s.
				Spawner molehill = Level.Make(name, 300, 60, 20, typeof(Sprite), typeof(Spawner)).GetComponent<Spawner>();
				molehill.prefabTroop = Yours.prefabTroop;
				molehill.SpawnCount = 6;
			}
			Find<Spawner>("MolehillAtNeutral").Target = GameObject.Find("Neutral").transform;
		});
		Run(3);
		Assert.Null(GameObject.Find("Molehill"));
		Assert.Null(GameObject.Find("MolehillAtNeutral"));
		Assert.InRange(Yours.Health(), 24, 27);
		Assert.Equal(4, Find<BaseBuilding>("Neutral").Health());
		Assert.Equal(10, Enemy.Health());
	}

	[Fact]
	public void ATentacleSwingKillsTroopsOnEachSideInRange()
	{
		// Range 100 from y 120 covers the troops 30 above and 60 below but not those 180 away. By
		// frame 20 one side has been hit, and the other half a second later.
		Play(() => Level.Make("Tentacle", 240, 120, 40, typeof(Sprite), typeof(Tenticle)).GetComponent<Tenticle>().Range = 100);
		Troops(3, 1, 240, 150);
		Troops(2, 1, 240, 60);
		Troops(1, 1, 240, 300);
		RunUntil(() => Find<Sprite>("Tentacle").CurrentFrame == 20);
		Assert.Equal(3, Count("Troop"));
		Run(0.5f);
		Assert.Equal(1, Count("Troop"));
	}

	[Fact]
	public void MeteorsFallEachAttackTimerAndKillTroopsNearTheImpact()
	{
		Play(() =>
		{
			MeteorSpawner spawner = Level.Make("Meteors", 200, 160, 20, typeof(Sprite), typeof(MeteorSpawner)).GetComponent<MeteorSpawner>();
			// A meteor falls each second with no random delay. The first kills the three at y 170
			// but not the two at y 300; the next kills the three added at 210, 150.
			spawner.AttackTimer = 1;
			spawner.RandomDelayMax = 0;
			spawner.prefabMeteor = Level.Prefab("Meteor", 20, typeof(Sprite), typeof(Meteor));
			spawner.prefabMeteor.GetComponent<Meteor>().prefabMeteorExplosion = Explosion;
		});
		Troops(3, 1, 200, 170);
		Troops(2, 1, 200, 300);
		Run(1.5f);
		Assert.Equal(2, Count("Troop"));
		Troops(3, 1, 210, 150);
		Run(2);
		Assert.Equal(2, Count("Troop"));
	}

	[Fact]
	public void AbilityButtonsFillByEnergyAndAnotherAbilityCancelsAndRefunds()
	{
		// Energy 15 leaves the missile ring on frame 4 and disabled. 5 s later energy is 20, the
		// ring is on frame 6 and the missile is enabled.
		Play(() => Background.EnergyStartValue = 15);
		AbilityButton missile = Find<AbilityButton>("ButtonMissile");
		Assert.Equal(4, missile.PowerRingSprite.CurrentFrame);
		Assert.False(missile.Enabled());
		Run(5);
		Assert.Equal(20, Stats.Instance.Energy());
		Assert.Equal(6, missile.PowerRingSprite.CurrentFrame);
		Assert.True(missile.Enabled());

		// U arms the missile and spends all 20. Y, another ability, cancels it and refunds the 20.
		Press(OuyaButton.U);
		Assert.Equal(0, Stats.Instance.Energy());
		Assert.Equal(Controls.CONTROL_STATE.STATE_ABILITY_MISSILE, Find<Controls>("Background").State());
		Assert.True(missile.GlowRingSprite.gameObject.active);
		Press(OuyaButton.Y);
		Assert.Equal(20, Stats.Instance.Energy());
		Assert.Equal(Controls.CONTROL_STATE.STATE_NORMAL, Find<Controls>("Background").State());
		Assert.False(missile.GlowRingSprite.gameObject.active);
		Assert.True(missile.Enabled());
	}

	[Fact]
	public void TheMissileFliesToTheCursorAndKillsTroopsInRange()
	{
		Play(() => Background.EnergyStartValue = 20);
		Troops(4, 2, 240, 160);
		Troops(2, 2, 240, 300);
		// The first U arms the missile and the second fires it at the cursor. The four troops at
		// 240, 160 die; the two at y 300 survive.
		Press(OuyaButton.U);
		Press(OuyaButton.U);
		Assert.NotNull(GameObject.Find("Missile(Clone)"));
		Run(1.2f);
		Assert.Equal(2, Count("Troop"));
		Assert.Null(GameObject.Find("Missile(Clone)"));
		Assert.Equal(0, Stats.Instance.Energy());
		Assert.False(Find<AbilityButton>("ButtonMissile").Enabled());
	}

	[Fact]
	public void TheIonBeamFollowsTheCursorWhileYIsHeldAndLeavesFadingScorchMarks()
	{
		Play(() =>
		{
			Background.EnergyStartValue = 20;
			Find<Controls>("Background").prefabIonCannon.GetComponent<IonCannon>().MovementSpeed = 200;
		});
		Troops(3, 2, 240, 160);
		Troops(2, 2, 300, 160);
		Troops(2, 2, 400, 160);
		// Y arms the ion cannon, and holding it keeps the beam on. The three troops under the
		// cursor die first; then the stick moves the beam right over the pair at x 300.
		Press(OuyaButton.Y);
		OuyaInput.SetButton(OuyaButton.Y, true);
		Run(0.2f);
		Assert.Equal(4, Count("Troop"));
		OuyaInput.SetAxis(OuyaAxis.LX, 1);
		Run(2);
		OuyaInput.SetAxis(OuyaAxis.LX, 0);
		Assert.Equal(2, Count("Troop"));
		Assert.True(Count("IonScorch") > 1);

		// Releasing Y ends the beam, and its scorch marks fade out within 2.5 s.
		OuyaInput.SetButton(OuyaButton.Y, false);
		Run(0.1f);
		Assert.Null(GameObject.Find("IonCannon(Clone)"));
		Assert.Equal(Controls.CONTROL_STATE.STATE_NORMAL, Find<Controls>("Background").State());
		Run(2.5f);
		Assert.Equal(0, Count("IonScorch"));
	}

	[Fact]
	public void TheNukeKillsEveryTroopAndShakesTheCamera()
	{
		Play(() => Background.EnergyStartValue = 20);
		Troops(5, 1, 100, 100);
		Troops(3, 2, 400, 300);
		Vector3 camera = Camera.main.transform.position;
		// A fires the nuke: troops of both teams die and the camera shakes, returning to its place
		// within 3.6 s.
		Press(OuyaButton.A);
		Run(0.1f);
		Assert.Equal(0, Count("Troop"));
		Assert.NotEqual(camera, Camera.main.transform.position);
		Run(3.5f);
		Assert.Equal(camera, Camera.main.transform.position);
		Assert.Equal(0, Stats.Instance.Energy());
	}

	[Fact]
	public void ThePauseButtonOrTheMenuButtonPausesUnlessATextPanelShows()
	{
		Play();
		Click(460, 300);
		Assert.True(GameManager.Instance.Paused());
		// Paused means timeScale 0, and the pause screen is centred in the 480x320 space.
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(Scale2D.WorldPosition(new Vector3(240, 160, 0)), GameObject.Find("ScreenPaused").transform.position);
		Press(OuyaButton.O);
		Assert.False(GameManager.Instance.Paused());
		Assert.Equal(1, Time.timeScale);

		// Any object named TextPanel stops the menu button from pausing. After that object is
		// destroyed and a frame passes, the menu button pauses, and A in the pause screen then
		// loads 3dmap.
		GameObject textPanel = new GameObject("TextPanel");
		OuyaSDK.MenuButtonUp();
		Assert.False(GameManager.Instance.Paused());
		Object.Destroy(textPanel);
		Run(0.1f);
		OuyaSDK.MenuButtonUp();
		Assert.True(GameManager.Instance.Paused());
		Run(0.1f);
		Scene("3dmap");
		Press(OuyaButton.A);
		Assert.Equal("3dmap", Application.loadedLevelName);
	}

	[Fact]
	public void TheBonusStarAppearsFlashesAndOnceCapturedCountsForTheVictory()
	{
		Play(() =>
		{
			// A team-0 star with 3, untagged and hidden until it spawns at 0.5 s and becomes a
			// House. Yours2, built with 30, later takes the Enemy.
			BaseBuilding star = Level.Building<BaseBuilding>("BonusStar", 0, 240, 60, 3);
			star.tag = "Untagged";
			BonusStar bonus = star.gameObject.AddComponent<BonusStar>();
			bonus.MinSpawnTime = bonus.MaxSpawnTime = 0.5f;
			bonus.FlashTime = 1;
			bonus.prefabCollectEffect = Level.Prefab("CollectEffect", 16, typeof(Sprite));
			star.gameObject.AddComponent<Flash>();
			Level.Building<BaseBuilding>("Yours2", 1, 360, 60, 30);
		});
		GameObject star = GameObject.Find("BonusStar");
		Assert.False(star.renderer.enabled);
		Run(0.6f);
		Assert.Equal("House", star.tag);
		Assert.True(star.renderer.enabled);
		Yours.LaunchAttack(star.transform);
		Run(1);
		Assert.True(star.GetComponent<Flash>().m_bActive);
		// Captured after flashing, the star is tagged CollectedStar. The victory then lights the
		// third star and saves StarBonus0-1.
		RunUntil(() => star.tag == "CollectedStar");

		Find<BaseBuilding>("Yours2").LaunchAttack(Enemy.transform);
		RunUntil(() => GameObject.Find("SummaryPanel_Victory(Clone)") != null);
		Run(0.1f);
		Assert.True(Find<ScreenVictory>("SummaryPanel_Victory(Clone)").starsOn[2].gameObject.active);
		Assert.Equal(1, PlayerPrefs.GetInt("StarBonus0-1", 0));

		// retried and won without the star: the saved star stays
		Press(OuyaButton.U);
		// U retries the level, and 3.7 s covers the countdown again.
		Run(3.7f);
		Find<BaseBuilding>("Yours2").LaunchAttack(Enemy.transform);
		RunUntil(() => GameObject.Find("SummaryPanel_Victory(Clone)") != null);
		Run(0.1f);
		Assert.False(Find<ScreenVictory>("SummaryPanel_Victory(Clone)").starsOn[2].gameObject.active);
		Assert.Equal(1, PlayerPrefs.GetInt("StarBonus0-1", 0));
	}

	[Fact]
	public void AnUncollectedBonusStarGoesAfterItsLifeTime()
	{
		Play(() =>
		{
			BaseBuilding star = Level.Building<BaseBuilding>("BonusStar", 0, 240, 60, 3);
			BonusStar bonus = star.gameObject.AddComponent<BonusStar>();
			bonus.MinSpawnTime = bonus.MaxSpawnTime = 0.5f;
			// LifeTime 2: 2 s after spawning, still uncollected, the star has its tag cleared and
			// is hidden.
			bonus.LifeTime = 2;
			star.gameObject.AddComponent<Flash>();
		});
		Run(0.6f);
		Assert.Equal("House", GameObject.Find("BonusStar").tag);
		Run(2);
		Assert.Equal("", GameObject.Find("BonusStar").tag);
		Assert.False(GameObject.Find("BonusStar").renderer.enabled);
	}
}
