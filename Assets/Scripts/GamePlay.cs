/*
 * Sets up each level and runs its economy. Awake resets the shared managers for this world and
 * level and seeds the starting energy. Start picks the music track by planet. Update, only during
 * gameplay, grants energy at a fixed interval and adds up the elapsed time.
 */
using UnityEngine;

public class GamePlay : MonoBehaviour
{
	// Energy Production
	public bool	 ProduceEnergy = true;
	public float EnergyProductionTime = 5.0f;
	public int   EnergyProductionAmount = 5;
	public int   TargetTimeSeconds = 120;
	public int   EnergyStartValue = 0;
	/// <summary>
	/// Seconds since the last energy grant.
	/// </summary>
	private float m_fEnergyProductionTick;

	public int World = 0;
	public int Level = 0;
	private float m_fTimeElapsed;
	public float TimeElapsed()
	{
		return m_fTimeElapsed;
	}

	// Use this for initialization
	void Awake()
	{
		// Awake runs before any Start in the scene, so the managers are reset and the energy
		// seeded before other components start.
		GameManager.Instance.Init();
		GameManager.Instance.SetCurrentPlanetdAndLevel(World, Level);
		GameState.Instance.Init();
		Stats.Instance.Init();
		Stats.Instance.Reset();
		Stats.Instance.ModifyEnergy( EnergyStartValue);
	}

	void Start()
	{
		// Planets 0 to 7 map to music_planet1 to music_planet8, played looping; any other value
		// starts no track.
		switch (GameManager.Instance.CurrentPlanet)
		{
		case 0:
			BDAudioManager.Instance.PlayMusic((AudioClip)Resources.Load("Audio/Music/music_planet1"), true);
			break;
		case 1:
			BDAudioManager.Instance.PlayMusic((AudioClip)Resources.Load("Audio/Music/music_planet2"), true);
			break;
		case 2:
			BDAudioManager.Instance.PlayMusic((AudioClip)Resources.Load("Audio/Music/music_planet3"), true);
			break;
		case 3:
			BDAudioManager.Instance.PlayMusic((AudioClip)Resources.Load("Audio/Music/music_planet4"), true);
			break;
		case 4:
			BDAudioManager.Instance.PlayMusic((AudioClip)Resources.Load("Audio/Music/music_planet5"), true);
			break;
		case 5:
			BDAudioManager.Instance.PlayMusic((AudioClip)Resources.Load("Audio/Music/music_planet6"), true);
			break;
		case 6:
			BDAudioManager.Instance.PlayMusic((AudioClip)Resources.Load("Audio/Music/music_planet7"), true);
			break;
		case 7:
			BDAudioManager.Instance.PlayMusic((AudioClip)Resources.Load("Audio/Music/music_planet8"), true);
			break;
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
			return;

		UpdateEnergyProduction();
		m_fTimeElapsed += Time.deltaTime;
	}

	private void UpdateEnergyProduction()
	{
		if (!ProduceEnergy)
			return;

		m_fEnergyProductionTick += Time.deltaTime;
		if (m_fEnergyProductionTick >= EnergyProductionTime)
		{
			// The tick is reset rather than reduced, so leftover time is dropped: with a 5 s
			// interval and a 5.02 s tick, the extra 0.02 s does not carry over.
			m_fEnergyProductionTick = 0.0f;
			Stats.Instance.ModifyEnergy(EnergyProductionAmount);
		}
	}
}
