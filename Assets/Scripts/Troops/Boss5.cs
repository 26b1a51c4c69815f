/*
 * Drives a boss that alternates between walking a looping waypoint path and standing still to
 * release soldier spawners, while firing at the nearest team-1 troop in range on a timer.
 * m_iSpawnFrequency counts laps left before a spawn burst: Move runs only while it is positive and
 * decrements it per completed lap, and UpdateSpawn works only once it reaches zero. Spawn counts
 * down m_iSpawnTimes and restores both counters when the burst ends, resuming movement. Entering a
 * phase reloads the counters with that phase's values, and destruction outside shutdown or level
 * loading spawns an explosion.
 */
using UnityEngine;

public class Boss5 : MonoBehaviour
{

    public enum BOSS5_PHASE
    {
        PHASE_ONE,
        PHASE_TWO,
        PHASE_THREE,
    }

    public Vector3[]    PathPositions;
    int                 m_iTargetPosition = 0;
    /// <summary>
    /// Laps of the path left before the next spawn burst; reloaded from m_iSpawnFrequencyReset
    /// after each burst.
    /// </summary>
    public int          m_iSpawnFrequency = 0;
    public int          m_iSpawnTimesReset = 0;
    /// <summary>
    /// Spawners left in the current burst.
    /// </summary>
    public int          m_iSpawnTimes = 0;
    public float        m_fSpawnDelay = 0;
    /// <summary>
    /// Counts down m_fSpawnDelay between spawns, only while the boss stands still.
    /// </summary>
    public float        m_fSpawnDelayTick = 0;
    public float        MoveSpeed = 10;
    public float        WaypointRadius = 10;

    /// <summary>
    /// With the defaults, phase one walks 3 laps, releases 3 spawners 4 seconds apart, then walks
    /// again; later phases walk fewer laps and spawn more.
    /// </summary>
    public int          SpawnFrequencyPhaseOne      = 3;
    public int          SpawnFrequencyPhaseTwo      = 2;
    public int          SpawnFrequencyPhaseThree    = 1;
    public int          m_iSpawnFrequencyReset      = 3;

    public int          SpawnTimesPhaseOne          = 3;
    public int          SpawnTimesPhaseTwo          = 5;
    public int          SpawnTimesPhaseThree        = 7;
    public float        SpawnDelay = 4.0f;

    float               m_fShootTimer = 0;
    float               m_fShootTimerTick = 0;
    public float        Range = 30;
    public float        ReloadTimer = 1;
    public Transform    prefabProjectile;
    public Transform    prefabSpawner;

    Sprite              m_Sprite;
    Transform           m_Target;

    public Transform    prefabExplosion;

    public Texture      textureDamaged;
    public Sprite       smokeSprite;

    BOSS5_PHASE         m_Phase;

	// Use this for initialization
	void Start ()
    {
        m_Sprite = GetComponent<Sprite>();
        // Smoke starts hidden and is shown from phase two on.
        smokeSprite.gameObject.active = false;
        SwitchPhase(BOSS5_PHASE.PHASE_ONE);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
        {
            return;
        }

        // This class never changes phase on its own after Start; Boss5Manager calls SwitchPhase.
        switch(m_Phase)
        {
            case (BOSS5_PHASE.PHASE_ONE):   UpdatePhaseOne();		break;
            case (BOSS5_PHASE.PHASE_TWO):   UpdatePhaseTwo();		break;
            case (BOSS5_PHASE.PHASE_THREE): UpdatePhaseThree();     break;
        }
	}

    public void SwitchPhase(BOSS5_PHASE newPhase)
    {
        m_Phase = newPhase;

        EnterPhase(newPhase);
    }

    void EnterPhase(BOSS5_PHASE newPhase)
    {
        Debug.Log("BOSS5 - Entering phase: " + newPhase);

        switch (newPhase)
        {
            case (BOSS5_PHASE.PHASE_ONE):   EnterPhaseOne();   break;
            case (BOSS5_PHASE.PHASE_TWO):   EnterPhaseTwo();   break;
            case (BOSS5_PHASE.PHASE_THREE): EnterPhaseThree(); break;
        }
    }

    public BOSS5_PHASE Phase()
    {
        return m_Phase;
    }

    public void EnterPhaseOne()
    {
        m_fShootTimer           = ReloadTimer;
        // Chained assignments set each live counter and its reset copy to the same phase value.
        m_iSpawnFrequency       = m_iSpawnFrequencyReset    = SpawnFrequencyPhaseOne;
        m_iSpawnTimes           = m_iSpawnTimesReset        = SpawnTimesPhaseOne;
        // The delay tick starts full, so the first spawner of a burst comes a full SpawnDelay
        // after stopping.
        m_fSpawnDelay           = m_fSpawnDelayTick         = SpawnDelay;
    }

    void UpdatePhaseOne()
    {
        UpdateShoot();
        Move();
        UpdateSpawn();
    }

    public void EnterPhaseTwo()
    {
        smokeSprite.gameObject.active = true;
        // Reloading the counters mid-burst ends that burst and sends the boss walking again; the
        // path index is kept.
        m_iSpawnFrequency       = m_iSpawnFrequencyReset    = SpawnFrequencyPhaseTwo; 
        m_iSpawnTimes           = m_iSpawnTimesReset        = SpawnTimesPhaseTwo;
        m_fSpawnDelay           = m_fSpawnDelayTick         = SpawnDelay;
        // Phase three keeps this damaged texture and the smoke, since its entry method does not
        // change them.
        transform.renderer.material.mainTexture = textureDamaged;
    }

    void UpdatePhaseTwo()
    {
        UpdateShoot();
        Move();
        UpdateSpawn();
    }

    public void EnterPhaseThree()
    {
        m_iSpawnFrequency       = m_iSpawnFrequencyReset    = SpawnFrequencyPhaseThree; 
        m_iSpawnTimes           = m_iSpawnTimesReset        = SpawnTimesPhaseThree;
        m_fSpawnDelay           = m_fSpawnDelayTick         = SpawnDelay;
    }

    void UpdatePhaseThree()
    {
        UpdateShoot();
        Move();
        UpdateSpawn();
    }

    void UpdateSpawn()
    {
        // A positive count means the boss is still walking laps, so no spawning.
        if (m_iSpawnFrequency > 0)
        {
            return;
        }
        m_fSpawnDelayTick -= Time.deltaTime;
        if (m_fSpawnDelayTick <= 0)
        {
            Spawn();
        }
    }

    void Spawn()
    {
        // Refilled before spawning, so the next spawner, or the first of the next burst, waits the
        // full delay.
        m_fSpawnDelayTick = m_fSpawnDelay;

        m_iSpawnTimes--;
        Transform soldierSpawner    = Instantiate(prefabSpawner)        as Transform;
        // The spawner appears at the boss's position converted to world space, offset by +2 on z,
        // and releases 10 units.
        soldierSpawner.GetComponent<Sprite>().position = Scale2D.ScreenToWorldPosition(transform.position + new Vector3(0, 0, 2)); 
        soldierSpawner.GetComponent<Spawner>().SpawnCount = 10;
        // The boss has finished his spawn sequence, reset
        if (m_iSpawnTimes <= 0)
        {
            // Setting m_iSpawnFrequency above zero again lets Move run from the next frame.
            m_iSpawnTimes       = m_iSpawnTimesReset;
            m_iSpawnFrequency   = m_iSpawnFrequencyReset;
        }
    }

    void Move()
    {
        // The boss stands still during a spawn burst.
        if (m_iSpawnFrequency <= 0)
        {
            return;
        }

        Vector3 currentPos  = m_Sprite.position;
        Vector3 direction   = (PathPositions[m_iTargetPosition] - currentPos).normalized;
        direction.z         = 0;
        m_Sprite.position   += (direction * MoveSpeed * Time.deltaTime);
        // Only wrapping past the last waypoint counts toward a burst; with 4 waypoints and
        // frequency 3, the burst starts after 12 waypoints are reached.
        if (Vector3.Distance(m_Sprite.position, PathPositions[m_iTargetPosition]) <= WaypointRadius)
        {
            // Next target
            m_iTargetPosition++;

            // Reached end of path
            if (m_iTargetPosition >= PathPositions.Length)
            {
                // reset to start
                m_iTargetPosition = 0;

                // decrease the spawn frequency
                m_iSpawnFrequency--;
            }
        }
    }

    void UpdateShoot()
    {
        m_fShootTimerTick += Time.deltaTime;
        // Keeps running while the boss stands still; the tick is zeroed on each shot, dropping any
        // overshoot.
        if (m_fShootTimerTick >= m_fShootTimer)
        {
            m_fShootTimerTick = 0;
            Shoot();
        }
    }

    void Shoot()
    {
        // The projectile is fired inside GetTarget.
        GetTarget();
        if (m_Target == null)
        {
            return;
        }
    }

    void GetTarget()
    {
        // Get nearest target and shoot it
        GameObject[] troops = GameObject.FindGameObjectsWithTag("Troop");
        float nearestDistance = float.MaxValue;
        m_Target = null;
        foreach (GameObject troop in troops)
        {
            Troop currentTroop  = troop.GetComponent<Troop>();
            if (currentTroop.Team() == 1)
            {
                Sprite sprite      = currentTroop.GetComponent<Sprite>();
                // Measured from the boss's own position converted by Scale2D, not from a separate
                // gun.
                float currentDistance   = Vector3.Distance(sprite.position, Scale2D.ScreenToWorldPosition(transform.position)); 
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
            Transform projectile    = Instantiate(prefabProjectile)        as Transform;
            projectile.GetComponent<Sprite>().position = Scale2D.ScreenToWorldPosition(transform.position) + new Vector3(0, 0, -1); 
            projectile.GetComponent<TowerProjectile>().SetTarget(m_Target);
            // Projectiles start 1 unit off on z and fly at speed 300.
            projectile.GetComponent<TowerProjectile>().Speed = 300;
        }
    }

    /// <summary>
    /// Static, so one quit flag covers every Boss5 instance.
    /// </summary>
    static private bool isShuttingDown = false;
    void OnApplicationQuit()
    {
        isShuttingDown = true;
    }
    public void OnDestroy()
    {
        // Skips the explosion while the application quits or a level loads, so no new objects are
        // created during teardown.
        if (isShuttingDown == false && !Application.isLoadingLevel)
        {
            Explode();
        }
    }
    public void Explode()
    {
        BDAudioManager.Instance.PlaySound(Resources.Load("Audio/FX/Bosses/3/laser_explode") as AudioClip);

        Transform explosion         = Instantiate(prefabExplosion)        as Transform;
        // Uses the sprite cached in Start, so Start must have run before the boss is destroyed.
        explosion.GetComponent<Sprite>().position = m_Sprite.position;
    }
}
