/*
 * Holds the run's energy in memory and the unlocked level in PlayerPrefs, behind an Instance made
 * on first use. Awake reads the saved level, or 0 when none is saved. SetUnlockedLevel writes the
 * level and saves it at once, and Reset clears only the energy.
 */
using UnityEngine;

public class Stats : MonoBehaviour
{
	private static Stats instance = null;

	public static Stats Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject tempStats = new GameObject("Stats");
				instance = tempStats.AddComponent<Stats>();
			}
			return instance;
		}
	}

	int m_iEnergy = 0;
	int m_iUnlockedLevel = 0;

	void Awake()
	{
		Init();
	}

	public void Init()
	{
		m_iUnlockedLevel = PlayerPrefs.GetInt("UnlockedLevel", 0);
	}

	public void Reset()
	{
		m_iEnergy = 0;
	}

	public void ModifyEnergy(int iMod)
	{
		m_iEnergy += iMod;
	}

	public int Energy()
	{
		return m_iEnergy;
	}

	public int UnlockedLevel()
	{
		return m_iUnlockedLevel;
	}

	public void SetUnlockedLevel(int iLevel)
	{
		m_iUnlockedLevel = iLevel;
		PlayerPrefs.SetInt("UnlockedLevel", iLevel);
		PlayerPrefs.Save();
	}
}
