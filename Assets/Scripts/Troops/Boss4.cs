/*
 * Drives a boss that cycles between roaming above ground and hiding underground. Update runs only
 * during gameplay, keeps the gun aimed at the last target and dispatches to the current phase's
 * update. In both surface phases the boss walks a looping waypoint path, fires at the nearest
 * team-1 troop in range and counts down to burying. Burying stores the current phase in
 * m_PreviousPhase so Surface can restore it once the buried countdown ends. Health at or below
 * TriggerPhase2Health moves it to the damaged second phase, and while underground it spawns
 * molehills at random intervals.
 */
using UnityEngine;

public class Boss4 : MonoBehaviour {

    enum BOSS4_PHASE
    {
        PHASE_ONE,
        PHASE_TWO,
        PHASE_UNDERGROUND
    }

    /// <summary>
    /// Phase one hands over to phase two on the first update where BaseBuilding health is at or
    /// below this value; with the default, health 180 triggers it.
    /// </summary>
    public int TriggerPhase2Health = 180;
    public float Range = 30;
    public float ReloadTimer = 1;
    public float BurriedTime = 20; // How long the boss stays burried for phase 1 & 2
    public float TimeTillBurry = 20;
    public float MoveSpeed = 10;
    public float WaypointRadius = 10;

    BaseBuilding    m_BaseBuilding;
    Sprite          m_Sprite;
    public Transform m_Target;

    /// <summary>
    /// Counts down from BurriedTime while underground; Surface refills it.
    /// </summary>
    float m_fBurriedTimeTick = 0;
    /// <summary>
    /// Counts down from TimeTillBurry in both surface phases and is refilled only on burying, so
    /// entering phase two does not restart it.
    /// </summary>
    float m_fTimeTillBurryTick = 0;

    /// <summary>
    /// Shot interval copied from ReloadTimer in EnterPhaseOne; later changes to ReloadTimer are not
    /// picked up.
    /// </summary>
    float m_fShootTimer = 0;
    float m_fShootTimerTick = 0;

    public Vector3[]    PathPositions;
    /// <summary>
    /// Index into PathPositions of the waypoint being walked to; wraps to 0 after the last, and
    /// PathPositions must hold at least one point or Move indexes out of range.
    /// </summary>
    int                 m_iTargetPosition = 0;

    BOSS4_PHASE         m_Phase;
    /// <summary>
    /// Phase to resume on surfacing; it defaults to PHASE_ONE, so the first Surface call from
    /// EnterPhaseOne leaves the boss in phase one.
    /// </summary>
    BOSS4_PHASE         m_PreviousPhase;

    public Transform    gun;
    public Transform    prefabDead;
    public Transform    prefabProjectile;
    public Transform    prefabExplosion;

    /// <summary>
    /// Seconds since the last molehill and the randomly drawn wait before the next; the tick is not
    /// cleared on surfacing, so progress carries into the next burial.
    /// </summary>
    public float        m_fBurriedSpawnTick;
    public float        m_fBurriedSpawnDelay;
    public float		BurriedSpawnMin = 5;
    public float		BurriedSpawnMax = 10;

    public Vector3      TurretOffset;
    public Texture[]    texturesDamaged;
    public Transform[]  smokePhase2;

    public Transform    prefabMolehill;

    public Transform    prefabGroundGrack;
    public Transform    dustCloud;

	// Use this for initialization
	void Start ()
    {
        // Both countdowns start full; SwitchPhase must come last because entering phase one calls
        // Surface, which uses the m_BaseBuilding cached here.
        m_fTimeTillBurryTick    = TimeTillBurry;
        m_fBurriedTimeTick      = BurriedTime;
        m_BaseBuilding          = GetComponent<BaseBuilding>();
        m_Sprite                = GetComponent<Sprite>();
        ResetBurriedSpawnTimer();
        SwitchPhase(BOSS4_PHASE.PHASE_ONE);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
        {
            return;
        }
        // Runs every gameplay frame, even underground, so the hidden gun keeps tracking the last
        // target found by GetTarget.
        RotateGunToTarget();

        switch(m_Phase)
        {
            case (BOSS4_PHASE.PHASE_ONE):           UpdatePhaseOne();       break;
            case (BOSS4_PHASE.PHASE_TWO):           UpdatePhaseTwo();       break;
            case (BOSS4_PHASE.PHASE_UNDERGROUND):   UpdatePhaseBurried();   break;
        }
	}

    void ResetBurriedSpawnTimer()
    {
        // Random.Range with floats includes both ends, so with the defaults the next molehill
        // comes 5 to 10 seconds later.
        m_fBurriedSpawnDelay    = Random.Range(BurriedSpawnMin, BurriedSpawnMax);
        m_fBurriedSpawnTick     = 0;
    }

    void UpdateBurriedSpawning()
    {
        m_fBurriedSpawnTick += Time.deltaTime;
        if (m_fBurriedSpawnTick >= m_fBurriedSpawnDelay)
        {
            Transform molehill = Instantiate(prefabMolehill) as Transform;
            // Each molehill appears at a random point in a fixed rectangle of sprite coordinates
            // and is set to spawn 30 units through its Spawner.
            molehill.GetComponent<Sprite>().position = new Vector3(Random.Range(50.0f, 430.0f), Random.Range(50.0f, 270.0f), 180);
            molehill.GetComponent<Spawner>().SpawnCount = 30; 
            ResetBurriedSpawnTimer();
        }
    }

    void Explode()
    {
        BDAudioManager.Instance.PlaySound(Resources.Load("Audio/FX/Bosses/4/explode") as AudioClip);

        Transform explosion = Instantiate(prefabExplosion) as Transform;
        // The explosion is offset by -5 on z from the boss and grown to twice the prefab's scale.
        explosion.position = transform.position + new Vector3(0, 0, -5); 
        explosion.localScale *= 2;
    }

    void Surface()
    {
        // Outside gameplay nothing here happens, not even the phase restore; SwitchPhase has
        // already set m_Phase, so entering a phase still takes effect.
        if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
        {
            return;
        }

        GetComponent<BaseBuilding>().enabled = true;
        m_BaseBuilding.Targettable = true;
        BDAudioManager.Instance.PlaySound(Resources.Load("Audio/FX/Bosses/4/surface") as AudioClip);
        // Each call adds a new CameraShake component to the main camera, shaking x and y for 3
        // seconds.
        CameraShake camShake = Camera.main.gameObject.AddComponent<CameraShake>();
        camShake.shakeAmount = new Vector3(1.0f, 1.0f, 0); 
        camShake.time = 3;
        dustCloud.gameObject.active = true;
        dustCloud.GetComponent<Sprite>().PlayAnimation(20, 80, 0.033f);
        // Smoke returns only when resuming phase two, since EnterPhaseBurried hid it.
        if(m_PreviousPhase == BOSS4_PHASE.PHASE_TWO)
        {
            foreach (Transform smoke in smokePhase2)
            {
                smoke.gameObject.active = true;
            }
        }

        // Restores the phase saved by EnterPhaseBurried or EnterPhaseTwo; this assignment is what
        // ends PHASE_UNDERGROUND.
        m_Phase = m_PreviousPhase;
        
        m_fBurriedTimeTick = BurriedTime;

        gun.renderer.enabled = true;
        renderer.enabled = true;
    }

    void Bury()
    {
        // These are the same two flags Surface sets back, so burying and surfacing must stay
        // paired.
        GetComponent<BaseBuilding>().enabled = false;
        m_BaseBuilding.Targettable = false;
        BDAudioManager.Instance.PlaySound(Resources.Load("Audio/FX/Bosses/4/surface") as AudioClip);
        CameraShake camShake = Camera.main.gameObject.AddComponent<CameraShake>();
        camShake.shakeAmount = new Vector3(1.0f, 1.0f, 0); 
        camShake.time = 3;

        Transform groundCrack = Instantiate(prefabGroundGrack) as Transform;
        groundCrack.position = transform.position + new Vector3(0, 0, 5); 
        
        dustCloud.gameObject.active = true;
        dustCloud.GetComponent<Sprite>().PlayAnimation(20, 80, 0.033f);

        // Only rendering stops; the GameObject stays active, so Update keeps running the buried
        // countdown.
        gun.renderer.enabled = false;
        renderer.enabled = false;
    }

    void SwitchPhase(BOSS4_PHASE newPhase)
    {
        // m_Phase is set before EnterPhase so entry code runs with the new phase current;
        // PHASE_UNDERGROUND has no entry case and is reached only through EnterPhaseBurried.
        m_Phase = newPhase;

        EnterPhase(newPhase);
    }

    void EnterPhase(BOSS4_PHASE newPhase)
    {
        Debug.Log("BOSS4 - Entering phase: " + newPhase);

        switch (newPhase)
        {
            case (BOSS4_PHASE.PHASE_ONE):   EnterPhaseOne();   break;
            case (BOSS4_PHASE.PHASE_TWO):   EnterPhaseTwo();   break;
        }
    }

    void EnterPhaseOne()
    {
        Surface();
        m_fShootTimer = ReloadTimer;
    }

    void UpdatePhaseOne()
    {
        UpdateTimeTillBurry();
        Move();
        UpdateShoot();

        // Checked after moving and shooting, so the frame that crosses the threshold still
        // finishes its phase-one work.
        if (m_BaseBuilding.Health() <= TriggerPhase2Health)
        {
            SwitchPhase(BOSS4_PHASE.PHASE_TWO);
            return;
        }
    }

    void EnterPhaseTwo()
    {
        // Must be set before Surface, which copies m_PreviousPhase into m_Phase; otherwise the
        // boss would fall back to phase one.
        m_PreviousPhase = BOSS4_PHASE.PHASE_TWO;
        Surface();
        Explode();
        renderer.material.mainTexture = texturesDamaged[0];
        foreach (Transform smoke in smokePhase2)
        {
            smoke.gameObject.active = true;
        }
    }

    void UpdatePhaseTwo()
    {
        UpdateTimeTillBurry();
        Move();
        UpdateShoot();
    }

    void UpdateTimeTillBurry()
    {
        // With TimeTillBurry 20 the boss buries after 20 seconds of surface gameplay, whether or
        // not a phase change happened in between.
        m_fTimeTillBurryTick -= Time.deltaTime;
        if (m_fTimeTillBurryTick <= 0)
        {
            EnterPhaseBurried();
        }
    }

    void EnterPhaseBurried()
    {
        foreach (Transform smoke in smokePhase2)
        {
            smoke.gameObject.active = false;
        }
        Debug.Log("Burrying under!");
        Bury();

        m_fTimeTillBurryTick    = TimeTillBurry;
        // Saves the surface phase before m_Phase is overwritten so Surface can return to it.
        m_PreviousPhase         = m_Phase;
        m_Phase                 = BOSS4_PHASE.PHASE_UNDERGROUND;
    }

    void UpdatePhaseBurried()
    {
        // When this reaches zero Surface restores the saved phase; molehill spawning below still
        // runs in that same frame.
        m_fBurriedTimeTick -= Time.deltaTime;
        if (m_fBurriedTimeTick <= 0)
        {
            // Return to the phase the boss was in before burying
            Surface();
        }

        UpdateBurriedSpawning();
    }

    void UpdateShoot()
    {
        // The tick resets to 0 rather than subtracting the interval, so overshoot is dropped and
        // shots come at least m_fShootTimer seconds apart.
        m_fShootTimerTick += Time.deltaTime;
        if (m_fShootTimerTick >= m_fShootTimer)
        {
            m_fShootTimerTick = 0;
            Shoot();
        }
    }

    void Shoot()
    {
        // GetTarget both picks the target and fires the projectile; this method only turns the gun
        // afterwards.
        GetTarget();
        if (m_Target == null)
        {
            return;
        }
        RotateGunToTarget();
    }

    void GetTarget()
    {
        // Get nearest target and shoot it
        GameObject[] troops = GameObject.FindGameObjectsWithTag("Troop");
        // m_Target is cleared first, so with no team-1 troop within Range it stays null and
        // nothing fires; the strict comparison keeps the first of equally distant troops.
        float nearestDistance = float.MaxValue;
        m_Target = null;
        foreach (GameObject troop in troops)
        {
            Troop currentTroop  = troop.GetComponent<Troop>();
            if (currentTroop.Team() == 1)
            {
                Sprite sprite      = currentTroop.GetComponent<Sprite>();
                // Measured from the gun's position, converted from screen to world space by
                // Scale2D, to the troop's sprite position.
                float currentDistance   = Vector3.Distance(sprite.position, Scale2D.ScreenToWorldPosition(gun.transform.position)); 
                if (currentDistance <= Range && currentDistance < nearestDistance)
                {
                    m_Target            = currentTroop.transform;
                    nearestDistance     = currentDistance;
                }
            }
        }
        if (m_Target != null)
        {
            BDAudioManager.Instance.PlaySound(Resources.Load("Audio/FX/Bosses/4/laser") as AudioClip);
            Transform projectile = Instantiate(prefabProjectile) as Transform;
            // The projectile starts at the gun's world position plus TurretOffset.
            projectile.GetComponent<Sprite>().position = Scale2D.ScreenToWorldPosition(gun.transform.position) + TurretOffset;
            projectile.GetComponent<TowerProjectile>().SetTarget(m_Target);
            projectile.GetComponent<TowerProjectile>().Speed = 600;
        }
    }

    void RotateGunToTarget()
    {
        if (m_Target == null)
        {
            return;
        }

        Vector3 vectorToTarget  = m_Target.position - gun.position;
        // Atan2(x, y) gives the clockwise angle from +y, normalized to 0-360, shifted by 90 and
        // negated for z; a target straight right gives (1, 0), so 90, then 180, and a z rotation
        // of -180.
        float angle             = Mathf.Atan2(vectorToTarget.x, vectorToTarget.y) * Mathf.Rad2Deg;
        if (angle < 0)
            angle += 360;
        angle += 90;
        gun.localRotation  = Quaternion.Euler(new Vector3(0.0f, 0.0f, -angle));
    }

    void Move()
    {
        Vector3 currentPos  = m_Sprite.position;
        // z is cleared after normalizing to keep motion in the sprite plane; MoveSpeed 10 at 0.02
        // s per frame moves at most 0.2 units.
        Vector3 direction   = (PathPositions[m_iTargetPosition] - currentPos).normalized;
        direction.z         = 0;
        m_Sprite.position   += (direction * MoveSpeed * Time.deltaTime);
        // Reaching WaypointRadius advances to the next waypoint, flips the sprite's animation
        // direction, and wraps to the first after the last.
        if (Vector3.Distance(m_Sprite.position, PathPositions[m_iTargetPosition]) <= WaypointRadius)
        {
            Debug.Log("Waypoint!");

            // Next target
            m_iTargetPosition++;

            m_Sprite.PlayForwards = !m_Sprite.PlayForwards;

            // Start from first waypoint
            if (m_iTargetPosition >= PathPositions.Length)
            {
                m_iTargetPosition = 0;
            }
        }
    }
}
