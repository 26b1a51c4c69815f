/*
 * Turns player input into building selection, attacks and special abilities on each frame of
 * gameplay. Update dispatches on the control state. In the normal state, pressing over targetable
 * House-tagged buildings selects friendly ones and holding adds more. Releasing over a building
 * orders the selected buildings to attack it. The ability states fire a missile, ion cannon or
 * nuke and hand the current ability button its cooldown. selectedBuildings is the shared
 * selection, kept in step with each building's selected flag and reported to ScreenGameplay as an
 * attack force. Start must run before Update, because it creates the target ring and the
 * pad-driven marker that serves as the pointer.
 */
using UnityEngine;
using System.Collections.Generic;

public class Controls : MonoBehaviour
{
	public Transform prefabMissile = null;
	public Transform prefabIonCannon = null;
	public Transform prefabNuke = null;
	/// <summary>
	/// Instance of prefabTargetRing created in Start. It is shown over the nearest non-friendly
	/// building under the pointer while a selection exists.
	/// </summary>
	private Transform m_TargetRing;
	public Transform prefabTargetRing;

	public List<Transform> selectedBuildings = new List<Transform>();
	bool bSelectionMade = false;

	public enum CONTROL_STATE
	{
		STATE_NORMAL,
		STATE_ABILITY_MISSILE,
		STATE_ABILITY_ION,
		STATE_ABILITY_NUKE
	}
	/// <summary>
	/// Set by SwitchState and cleared the first time IgnoreInputFrame reads it.
	/// </summary>
	bool m_bAbilityActivationFrame = false;
	public AbilityButton m_CurrentAbilityButton = null;
	ScreenGameplay m_ScreenGameplay;

	public Transform prefabOuyaTarget = null;

	private CONTROL_STATE m_State;
	public int Taps = 0;
	public float TapTimer = 1.0f;

	BDAudio troopSound = null;

	public Transform ouyaTarget = null;

	// Use this for initialization
	void Start()
	{
		m_TargetRing = Instantiate(prefabTargetRing) as Transform;
		// Parked far away so it stays out of view until UpdateNormal moves it onto a target.
		m_TargetRing.position = new Vector3(10000, 10000, 10000);
		
		m_State = CONTROL_STATE.STATE_NORMAL;
		selectedBuildings.Clear();
		m_ScreenGameplay = GameObject.Find("ScreenGameplay").GetComponent<ScreenGameplay>();

		GameObject targetObject = Instantiate(Resources.Load("Prefabs/OuyaTarget")) as GameObject;
		ouyaTarget = targetObject.transform;
		// The marker moves itself, so the OuyaControls on it is given its own transform.
		ouyaTarget.GetComponent<OuyaControls>().targetMarker = ouyaTarget;
	}

	/// <summary>
	/// Clears the selected flag on every House-tagged building, not only on those in the list, then
	/// empties the list.
	/// </summary>
	public void DeselectAllBuildings()
	{
		GameObject[] objects = GameObject.FindGameObjectsWithTag("House");
		foreach ( GameObject Object in objects)
		{
			Object.GetComponent<BaseBuilding>().SetSelected(false);
		}

		selectedBuildings.Clear();
	}

	void SelectAllBuildings()
	{
		selectedBuildings.Clear();
		GameObject[] objects = GameObject.FindGameObjectsWithTag("House");
		foreach ( GameObject Object in objects)
		{
			BaseBuilding building = Object.GetComponent<BaseBuilding>();
			// SelectAddBuilding repeats a team check and also skips buildings that are already
			// selected or whose Spawn is false.
			if ( building.Team() == (int) BaseBuilding.TeamType.TEAM_FRIENDLY )
			{
				SelectAddBuilding(Object.transform);
			}
		}
	}

	void SelectRemoveBuilding(int iIndex)
	{
		// The flag is cleared before removal so building and list agree; iIndex must be within the
		// list.
		selectedBuildings[iIndex].GetComponent<BaseBuilding>().SetSelected(false);
		selectedBuildings.RemoveAt(iIndex);
	}
	void SelectAddBuilding(Transform selected)
	{
		BaseBuilding building = selected.GetComponent<BaseBuilding>();
		// Returns without effect for a building whose team is not 1, that is already selected, or
		// whose Spawn is false, so no building is added twice.
		if (building.Team() != 1 || building.Selected() || !building.Spawn)
			return;

		BDAudioManager.Instance.PlaySound((AudioClip) Resources.Load("Audio/FX/UI/select"));
		selectedBuildings.Add(selected);
		selected.GetComponent<BaseBuilding>().SetSelected(true);
		UpdateAttackForce();
	}

	void UpdateAttackForce()
	{
		int iTotalForce = 0;
		foreach (Transform Object in selectedBuildings)
		{
			// Integer division happens per building: healths 9 and 10 give 4 + 5 = 9.
			iTotalForce += Object.GetComponent<BaseBuilding>().Health() / 2;
		}

		m_ScreenGameplay.UpdateAttackForce(iTotalForce);
	}

	void SelectBuilding(Transform selected)
	{
		BaseBuilding building = selected.GetComponent<BaseBuilding>();

		// Neutral and enemy buildings are attacked by the current selection; a friendly building
		// replaces the selection with itself. Any other team value does nothing.
		switch (building.Team())
		{
		case (int)BaseBuilding.TeamType.TEAM_NEUTRAL:
			SelectEmptyBuilding(selected);
			break;
		case (int)BaseBuilding.TeamType.TEAM_FRIENDLY:
			SelectFriendlyBuilding(selected);
			break;
		case (int)BaseBuilding.TeamType.TEAM_ENEMY:
			SelectEnemyBuilding(selected);
			break;
		}
	}

	void SelectEmptyBuilding(Transform selected)
	{
		LaunchAttack(selected);
		DeselectAllBuildings();
	}
	void SelectFriendlyBuilding(Transform selected)
	{
		DeselectAllBuildings();
		SelectAddBuilding(selected);
	}
	void SelectEnemyBuilding(Transform selected)
	{
		LaunchAttack(selected);
		DeselectAllBuildings();
	}

	public CONTROL_STATE State()
	{
		return m_State;
	}
	public void SwitchState(CONTROL_STATE newState)
	{
		m_State = newState;
		// Raises the flag that IgnoreInputFrame consumes.
		m_bAbilityActivationFrame = true;
	}

	// Update is called once per frame
	void Update()
	{
		// No input is handled outside gameplay or while paused, so the selection stays as it is
		// during summaries and pauses.
		if (GameState.Instance.State() != GameState.GAME_STATE.STATE_GAMEPLAY)
			return;
		if (GameManager.Instance.Paused())
			return;

		switch (m_State)
		{
		case CONTROL_STATE.STATE_NORMAL:
			UpdateNormal();
			break;
		case CONTROL_STATE.STATE_ABILITY_MISSILE:
			UpdateMissile();
			break;
		case CONTROL_STATE.STATE_ABILITY_ION:
			UpdateIonCannon();
			break;
		case CONTROL_STATE.STATE_ABILITY_NUKE:
			UpdateNuke();
			break;
		}
	}

	private void ResetTaps()
	{
		TapTimer = 0.0f;
		Taps = 0;
	}
	private void UpdateNormal()
	{
		GameObject[] aHousesObjects = GameObject.FindGameObjectsWithTag("House");

		bool bClickedOnEmptySpace = false;
		// Hidden every frame and shown again only if a target is found while pressing.
		m_TargetRing.renderer.enabled = false;
		
		// Walks backwards so RemoveAt never shifts entries not yet visited; drops buildings no
		// longer on the friendly team.
		for (int index = selectedBuildings.Count - 1; index >= 0; --index)
		{
			if (selectedBuildings[index].GetComponent<BaseBuilding>().Team() != (int) BaseBuilding.TeamType.TEAM_FRIENDLY)
			{
				SelectRemoveBuilding(index);
			}
		}

		bool bMouseDown = false;
		bool bMouseUp = false;
		bool bMouseHeld = false;
		// OUYA CONTROLS
		bool bOUYA = true;

		Vector3 mousePos = new Vector3(0, 0, 0);
		// With bOUYA true, the pointer is the target marker's position and player one's right
		// trigger acts as the mouse button.
		if ( bOUYA)
		{
			mousePos = ouyaTarget.transform.position;
			bMouseDown = OuyaInput.GetButtonDown(OuyaButton.RT, OuyaPlayer.P01);
			bMouseUp = OuyaInput.GetButtonUp(OuyaButton.RT, OuyaPlayer.P01);
			bMouseHeld = OuyaInput.GetButton(OuyaButton.RT, OuyaPlayer.P01);
		}
		else
		{
			mousePos = Input.mousePosition;
			bMouseDown = Input.GetMouseButtonDown(0);
			bMouseUp = Input.GetMouseButtonUp(0);
			bMouseHeld = Input.GetMouseButton(0);
		}

		if (bMouseDown || bMouseHeld)
		{
			Ray ray = Camera.main.ScreenPointToRay(mousePos);

			RaycastHit raycastHit;

			float fStoredDistance = float.MaxValue;
			GameObject pCurrentClosestObject = null;

			int index = 0;
			foreach (GameObject Object in aHousesObjects)
			{
				++index;
				if (Object.GetComponent<BaseBuilding>().Targettable == true)
				{
					if (Object.collider.Raycast(ray, out raycastHit, 100000))
					{
						// While something is selected, non-friendly hits compete for the ring by
						// distance from the pointer with z flattened to 0; because of <=, ties go
						// to the later building.
						if (Object.GetComponent<BaseBuilding>().Team() != (int)BaseBuilding.TeamType.TEAM_FRIENDLY
						    && selectedBuildings.Count > 0)
						{
							Vector3 objectPos = Object.transform.position;
							objectPos.z = 0.0f;
							
							float fDistance = Vector3.Distance(new Vector3(mousePos.x, mousePos.y, 0), objectPos);
							if (fDistance <= fStoredDistance)
							{
								pCurrentClosestObject = Object;
								fStoredDistance = fDistance;
							}
						}
						
						// A fresh press on an unselected building goes through SelectBuilding,
						// which may attack or replace the selection; a hold only adds to it, so
						// dragging across friendly buildings gathers several.
						if (!Object.GetComponent<BaseBuilding>().Selected())
						{
							bSelectionMade = true;
							if (bMouseDown)
							{
								// first tap selection
								SelectBuilding(Object.transform);
							}
							else
							{
								// held tap selection
								SelectAddBuilding(Object.transform);
							}
						}
					}
				}
			}
			
			if ( pCurrentClosestObject != null )
			{
				m_TargetRing.transform.position = pCurrentClosestObject.transform.position + new Vector3(0, 0, -1.0f);
				m_TargetRing.renderer.enabled = true;
			}

			if (!bSelectionMade && bMouseDown)
			{
				bClickedOnEmptySpace = true;
			}
		}

		// On release, any targetable building under the pointer, friendly ones included, becomes
		// the attack target; releasing over nothing clears the selection.
		if (bMouseUp)
		{
			if (bClickedOnEmptySpace)
			{
				DeselectAllBuildings();
			}

			float fStoredDistance = float.MaxValue;
			GameObject pCurrentClosestObject = null;
			int index = 0;
			Ray ray = Camera.main.ScreenPointToRay(mousePos);
			RaycastHit raycastHit;
			foreach (GameObject Object in aHousesObjects)
			{
				++index;
				if (Object.GetComponent<BaseBuilding>().Targettable == true)
				{
					if (Object.collider.Raycast(ray, out raycastHit, 100000)) // arbitrarily large number
					{
						Vector3 objectPos = Object.transform.position;
						objectPos.z = 0.0f;
						
						float fDistance = Vector3.Distance(new Vector3(mousePos.x, mousePos.y, 0), objectPos);
						if (fDistance <= fStoredDistance)
						{
							pCurrentClosestObject = Object;
							fStoredDistance = fDistance;
						}
					}
				}
			}

			bool bProcessedTap = false;
			if (pCurrentClosestObject != null)
			{
				// this handles individual and multiple tap layouts
				bProcessedTap = true;
				// LaunchAttack returns early with an empty selection, and only deselects when the
				// target is the sole selected building.
				LaunchAttack(pCurrentClosestObject.transform);
			}
			
			if (!bProcessedTap)
			{
				DeselectAllBuildings();
			}
		}

		// Recomputed every frame so health changes in selected buildings show up in the displayed
		// force.
		UpdateAttackForce();
	}

	/// <summary>
	/// Returns true once after each SwitchState, then false until the next one.
	/// </summary>
	private bool IgnoreInputFrame()
	{
		if (m_bAbilityActivationFrame)
		{
			m_bAbilityActivationFrame = false;
			return true;
		}

		return false;
	}

	public void SetAbilityButton( AbilityButton newButton)
	{
		m_CurrentAbilityButton = newButton;
	}
	public void CancelCurrentAbility()
	{
		if ( m_CurrentAbilityButton != null)
		{
			m_CurrentAbilityButton.Cancel();
		}
		m_CurrentAbilityButton = null;
	}
	/// <summary>
	/// The button starts its cooldown, loses its glow and is forgotten, so a later
	/// CancelCurrentAbility does not touch it.
	/// </summary>
	public void AbilityTriggered()
	{
		if ( m_CurrentAbilityButton != null)
		{
			m_CurrentAbilityButton.StartCooldown();
			m_CurrentAbilityButton.SetGlowVisible( false);
		}
		m_CurrentAbilityButton = null;
	}

	/// <summary>
	/// Fires on the first frame in the nuke state with no aiming input, then returns to normal.
	/// </summary>
	private void UpdateNuke()
	{
		BDAudioManager.Instance.PlaySound((AudioClip) Resources.Load("Audio/FX/Powers/nuke_launched"));
		Instantiate(prefabNuke);
		AbilityTriggered();
		m_State = CONTROL_STATE.STATE_NORMAL;
	}

	private void UpdateMissile()
	{
		if (Input.GetMouseButtonDown(0) || OuyaInput.GetButtonDown(OuyaButton.U, OuyaPlayer.P01))
		{
			Transform missile = Instantiate(prefabMissile) as Transform;
			// Aims at the object tagged OuyaTarget rather than at the mouse, even when the mouse
			// button triggered it.
			missile.GetComponent<Missile>().Launch(GameObject.FindGameObjectWithTag("OuyaTarget").transform.position);
			AbilityTriggered();
			m_State = CONTROL_STATE.STATE_NORMAL;
		}
	}

	private void UpdateIonCannon()
	{
		if (Input.GetMouseButtonDown(0) || OuyaInput.GetButtonDown(OuyaButton.Y, OuyaPlayer.P01))
		{
			Transform ionCannon = Instantiate(prefabIonCannon) as Transform;
			ionCannon.GetComponent<IonCannon>().SetControls(this);
			AbilityTriggered();
		}
	}

	void LaunchAttack(Transform target)
	{
		if (selectedBuildings.Count == 0)
			return;

		// In the level named 1-1, a friendly target cancels the whole selection instead of sending
		// troops.
		if (Application.loadedLevelName == "1-1"
		    && target.GetComponent<BaseBuilding>().Team() == (int)BaseBuilding.TeamType.TEAM_FRIENDLY)
		{
			DeselectAllBuildings();
			return;
		}

		// the target is one of the selected buildings
		if (selectedBuildings.Count == 1
		    && target == selectedBuildings[0])
		{
			DeselectAllBuildings();
			return;
		}

		m_ScreenGameplay.UpdateAttackForce(0);
		// The marine sound plays only while troopSound is null, and the reference is kept after
		// the first play.
		if (troopSound == null)
		{
			troopSound = BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Attacks/attack_marine"));
		}

		// Intro tutorial override
		if (Application.loadedLevelName == "1-1")
		{
			// Tutorial stage 1 accepts any attack; stage 3 needs exactly two selected buildings,
			// otherwise the selection is dropped and no attack is sent.
			if (GameObject.Find("Background").GetComponent<IntroTutorial>().TutorialStage() == 1)
			{
				GameObject.Find("Background").GetComponent<IntroTutorial>().Attacked();
			}
			else if (GameObject.Find("Background").GetComponent<IntroTutorial>().TutorialStage() == 3)
			{
				if (selectedBuildings.Count == 2)
				{
					GameObject.Find("Background").GetComponent<IntroTutorial>().Attacked();
				}
				else
				{
					DeselectAllBuildings();
					return;
				}
			}
		}

		foreach (Transform house in selectedBuildings)
		{
			// Each selected building except the target itself sends its attack; the selection is
			// cleared afterwards.
			if (target != house) // don't attack yourself
			{
				BaseBuilding data = house.GetComponent<BaseBuilding>();
				data.LaunchAttack(target);
			}
		}
		DeselectAllBuildings();
	}
}
