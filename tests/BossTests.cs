/*
 * Boss scripts are attached in code to buildings of a played level, then driven through timed runs
 * whose lengths are chosen against the timers set on each boss. Each test builds its boss inside
 * the Play callback, so every part exists before the countdown ends. It then reads state after Run
 * calls whose summed seconds cross those timers. Molehill and Projectile make the prefabs the
 * bosses clone; Molehill borrows the troop prefab of the level's Yours building.
 */
using UnityEngine;
using Xunit;

public class BossTests : Host
{
	static Transform Molehill()
	{
		// Finding Yours only works inside or after the Play callback, once Level.Build has made
		// that building.
		Transform molehill = Level.Prefab("Molehill", 20, typeof(Sprite), typeof(Spawner));
		molehill.GetComponent<Spawner>().prefabTroop = Find<BaseBuilding>("Yours").prefabTroop;
		return molehill;
	}

	static Transform Projectile()
	{
		return Level.Prefab("Projectile", 4, typeof(Sprite), typeof(TowerProjectile));
	}

	[Fact]
	public void Boss4WalksShootsBuriesSpawnsMolehillsSurfacesAndLooksDamagedInPhaseTwo()
	{
		Play(() =>
		{
			BaseBuilding building = Level.Building<BaseBuilding>("Boss4", 2, 300, 200, 100);
			Boss4 boss = building.gameObject.AddComponent<Boss4>();
			// A two-point path from x 300 to x 400. After the 1.1 s run the test requires x past
			// 310, so the walk must already have begun.
			boss.PathPositions = new[] { new Vector3(300, 200, 0), new Vector3(400, 200, 0) };
			boss.MoveSpeed = 50;
			boss.Range = 150;
			// These timers fix the checks below. The boss is buried after 1.1 + 0.5 = 1.6 s. A
			// molehill appears within 1 s of the 2 s underground, with the spawn delay pinned at
			// 0.5. The boss is back up after 1 + 1.2 more seconds.
			boss.BurriedTime = 2;
			boss.TimeTillBurry = 1.5f;
			boss.BurriedSpawnMin = boss.BurriedSpawnMax = 0.5f;
			boss.TriggerPhase2Health = 50;
			boss.gun = Child("Gun", boss.transform, 300, 200, typeof(MeshRenderer)).transform;
			boss.dustCloud = Child("Dust", boss.transform, 300, 200, typeof(Sprite)).transform;
			boss.smokePhase2 = new[] { Child("Smoke", boss.transform, 300, 200, typeof(Sprite)).transform };
			// The smoke starts inactive, so the phase-two check that it turns active is
			// meaningful.
			boss.smokePhase2[0].gameObject.active = false;
			boss.texturesDamaged = new[] { new Texture() };
			boss.prefabProjectile = Projectile();
			boss.prefabExplosion = Explosion;
			boss.prefabMolehill = Molehill();
			boss.prefabGroundGrack = Level.Prefab("Crack", 20, typeof(Sprite));
		});
		BaseBuilding building = Find<BaseBuilding>("Boss4");
		// Three team-1 troops 40 units below the boss, inside its Range of 150; fewer than three
		// must remain after 1.1 s.
		Troops(3, 1, 300, 160);
		Run(1.1f);
		Assert.True(building.GetComponent<Sprite>().position.x > 310);
		Assert.True(Count("Troop") < 3);

		Run(0.5f);
		Assert.False(building.renderer.enabled);
		Assert.False(building.Targettable);
		Run(1);
		Assert.NotNull(GameObject.Find("Molehill(Clone)"));
		Run(1.2f);
		Assert.True(building.renderer.enabled);
		Assert.True(building.Targettable);

		// A loss of 60 against TriggerPhase2Health 50; a single 0.1 s run must swap in the damaged
		// texture and show the smoke.
		building.ModifyHealth(-60);
		Run(0.1f);
		Assert.Equal(building.GetComponent<Boss4>().texturesDamaged[0], building.renderer.material.mainTexture);
		Assert.True(building.GetComponent<Boss4>().smokePhase2[0].gameObject.active);
	}

	[Fact]
	public void TwoBoss5sChangePhaseByTheirTotalHealthSpawnTroopsAndExplodeWhenDestroyed()
	{
		Play(() =>
		{
			Boss5Manager manager = Level.Make("Boss5Manager", 0, 0, 1, typeof(Boss5Manager)).GetComponent<Boss5Manager>();
			// Two bosses under one manager, each built with 150, so the pair totals 300. The phase
			// is read both from the manager and from each Boss5.
			manager.Bosses = new BaseBuilding[2];
			for (int i = 0; i < 2; i++)
			{
				manager.Bosses[i] = Level.Building<BaseBuilding>("Boss5" + i, 2, 200 + 100 * i, 250, 150);
				// DestroyOnCaptured makes the final TakeAttack remove Boss51 and leave its
				// explosion behind.
				manager.Bosses[i].DestroyOnCaptured = true;
				Boss5 boss = manager.Bosses[i].gameObject.AddComponent<Boss5>();
				boss.PathPositions = new[] { new Vector3(200 + 100 * i, 250, 0), new Vector3(200 + 100 * i, 220, 0) };
				boss.MoveSpeed = 200;
				boss.SpawnFrequencyPhaseOne = 1;
				boss.SpawnDelay = 0.5f;
				boss.smokeSprite = Child("Smoke" + i, boss.transform, 200, 250, typeof(Sprite)).GetComponent<Sprite>();
				boss.textureDamaged = new Texture();
				boss.prefabProjectile = Projectile();
				boss.prefabSpawner = Molehill();
				boss.prefabExplosion = Explosion;
			}
		});
		Boss5Manager bosses = Find<Boss5Manager>("Boss5Manager");
		Run(1.5f);
		Assert.NotNull(GameObject.Find("Molehill(Clone)"));
		Assert.Equal(Boss5.BOSS5_PHASE.PHASE_ONE, bosses.m_CurrentPhase);

		// Only boss 0 is hit, yet boss 1 must report phase two, because the total falls from 300
		// to 240. The further 100 on each brings the total to 40 and phase three.
		bosses.Bosses[0].ModifyHealth(-60);
		Run(0.1f);
		Assert.Equal(Boss5.BOSS5_PHASE.PHASE_TWO, bosses.Bosses[1].GetComponent<Boss5>().Phase());
		Assert.True(bosses.Bosses[1].GetComponent<Boss5>().smokeSprite.gameObject.active);
		bosses.Bosses[0].ModifyHealth(-100);
		bosses.Bosses[1].ModifyHealth(-100);
		Run(0.1f);
		Assert.Equal(Boss5.BOSS5_PHASE.PHASE_THREE, bosses.Bosses[0].GetComponent<Boss5>().Phase());

		bosses.Bosses[1].TakeAttack(200, 1);
		Run(0.1f);
		Assert.Null(GameObject.Find("Boss51"));
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
		// a restart with a boss alive brings no explosion into the new level
		Application.LoadLevel("1-2");
		Assert.Null(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void Boss6sEyeRisesLaunchesANukeSpawnsMolehillsChargesLowersAndExplodes()
	{
		Play(() =>
		{
			// DestroyOnCaptured lets the last TakeAttack remove the eye; its Sprite is given 24
			// frames.
			BaseBuilding eye = Level.Building<BaseBuilding>("Boss6", 2, 300, 220, 300);
			eye.DestroyOnCaptured = true;
			eye.GetComponent<Sprite>().Frames = 24;
			eye.gameObject.AddComponent<Boss6>();
			Boss6Manager manager = Level.Make("Boss6Manager", 300, 220, 1, typeof(Boss6Manager)).GetComponent<Boss6Manager>();
			manager.bossSprite = eye.GetComponent<Sprite>();
			manager.scorchedSprite = Level.Make("Scorched", 300, 220, 60, typeof(Sprite)).GetComponent<Sprite>();
			manager.smokeSprite = Level.Make("Smoke", 300, 220, 60, typeof(Sprite)).GetComponent<Sprite>();
			manager.scorchedSprite.gameObject.active = manager.smokeSprite.gameObject.active = false;
			Find<BaseBuilding>("Yours").iMaxHealth = 1000;
			// The eye rises after 1 s and lowers 15 s later. Phase2Health 200 is below the eye's
			// 300, so the later loss of 150 crosses it.
			manager.EyeActivationTimer = 1;
			manager.EyeDeactivationTimer = 15;
			manager.Phase2Health = 200;
			manager.textureDamaged = new Texture();
			manager.prefabNuke = Level.Prefab("NukeBlast", 10, typeof(Sprite));
			manager.prefabChargeEffect = Level.Prefab("Charge", 10, typeof(Sprite));
			manager.prefabExplosion = Explosion;
			manager.prefabMolehill = Molehill();
		});
		BaseBuilding eye = Find<BaseBuilding>("Boss6");
		// Before it rises, the eye is untargettable, its building disabled and its sprite not
		// playing forwards. The camera position is kept to show that the rise shakes it.
		Run(0.2f);
		Assert.False(eye.Targettable);
		Assert.False(eye.enabled);
		Assert.False(eye.GetComponent<Sprite>().PlayForwards);
		Vector3 camera = Camera.main.transform.position;

		Run(1);
		Assert.True(eye.Targettable);
		Assert.NotEqual(camera, Camera.main.transform.position);
		Troops(4, 1, 100, 100);
		// The charge effect appears within 1.6 s of the four team-1 troops being placed. The nuke
		// clears them in the next 1.5 s, and a molehill follows 1.2 s later.
		Run(1.6f);
		Assert.NotNull(GameObject.Find("Charge(Clone)"));
		Run(1.5f);
		Assert.Equal(0, TroopsOf(1));
		Assert.NotNull(GameObject.Find("NukeBlast(Clone)"));
		Run(1.2f);
		Assert.NotNull(GameObject.Find("Molehill(Clone)"));
		// With 11 more seconds, about 16.5 s have passed since Play, past the 1 s rise plus the 15
		// s deactivation, so the eye is down again.
		Run(11);
		Assert.False(eye.Targettable);

		eye.ModifyHealth(-150);
		Run(0.1f);
		Assert.Equal(Find<Boss6Manager>("Boss6Manager").textureDamaged, eye.renderer.material.mainTexture);
		Assert.NotNull(GameObject.Find("Smoke"));
		// TakeAttack on the damaged eye destroys it through DestroyOnCaptured. The manager's
		// scorched sprite, inactive until now, must then be found.
		eye.TakeAttack(200, 1);
		Run(0.1f);
		Assert.Null(GameObject.Find("Boss6"));
		Assert.NotNull(GameObject.Find("Scorched"));
	}
}
