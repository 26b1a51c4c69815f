/*
 * Runs a beam that follows the target marker, kills each Troop-tagged object within Range of its
 * impact point every frame, and lays scorch marks along its path. Start plays a looping sound and
 * places the sprite at the marker. While the mouse button or pad Y is held, each frame stores the
 * marker as the new target, and the beam moves toward the last stored target. Releasing the input
 * or reaching Duration ends the beam. SetControls must be called first, since ending calls
 * SwitchState on the stored Controls.
 */
using UnityEngine;

public class IonCannon : MonoBehaviour {

	public float MovementSpeed = 30.0f;
	public float Range = 16.0f;
	public float Duration = 3.0f;
	 
	float m_fDurationTick = 0.0f;  

	Vector3 m_TargetPos;
	public Transform prefabScorch; 
	public float ScorchDistance = 16.0f;
	Vector3 m_LastScorchPos;

	Sprite m_Sprite;
	Controls m_Controls;
	Vector3 m_ImpactPosition;
	BDAudio m_IonSound;

	// Use this for initialization
	void Start ()
	{
		m_IonSound = BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Powers/ion_cannon"), 0.2f);
		m_IonSound.SetLooping(true);
		
		// Starting this far away makes the first distance check in Scorch pass, so a mark is
		// placed on the first frame.
		m_LastScorchPos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

		m_Sprite = this.GetComponent<Sprite>();

		Vector3 controlPos = GameObject.FindGameObjectWithTag("OuyaTarget").transform.position;
		m_Sprite.position = Scale2D.ScreenToWorldPosition(new Vector3(controlPos.x, controlPos.y + this.transform.localScale.y / 2.0f, 20.0f));
	}

	public void SetControls(Controls controls)
	{
		m_Controls = controls;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 controlPos = GameObject.FindGameObjectWithTag("OuyaTarget").transform.position;
		m_fDurationTick += Time.deltaTime;

		GameObject [] troops = GameObject.FindGameObjectsWithTag("Troop");
		Vector3 tmp = new Vector3(0,0,0);
		// The impact point is the beam's bottom edge, half its local height below the transform.
		// Its z is cleared so range checks are flat.
		m_ImpactPosition = Scale2D.ScreenToWorldPosition(this.transform.position - new Vector3(0, this.transform.localScale.y / 2.0f, 0));
		m_ImpactPosition.z = 0;
		foreach(GameObject troop in troops)
		{
			tmp = troop.GetComponent<Sprite>().position;
			tmp.z = 0;
			float distance = Vector3.Distance(tmp, m_ImpactPosition);
			if(distance <= Range)
				troop.GetComponent<Troop>().Kill();
		}
	 

		if(Input.GetMouseButton(0) || OuyaInput.GetButton(OuyaButton.Y, OuyaPlayer.P01))
		{
			m_TargetPos = Scale2D.ScreenToWorldPosition(new Vector3(controlPos.x, controlPos.y + this.transform.localScale.y / 2.0f, 20.0f));
			m_TargetPos.z = 0;
	 
		}

		if(Input.GetMouseButtonUp(0) || OuyaInput.GetButtonUp(OuyaButton.Y, OuyaPlayer.P01) || m_fDurationTick >= Duration)
		{
			// Ending gives each scorch a TimedDestroy, flags the looping sound for removal and
			// destroys the beam. The return keeps the destroyed beam from moving or scorching this
			// frame.
			m_Controls.SwitchState(Controls.CONTROL_STATE.STATE_NORMAL);
			GameObject [] scorchmarks = GameObject.FindGameObjectsWithTag("IonScorch");
			foreach(GameObject scorch in scorchmarks)
			{
				scorch.AddComponent<TimedDestroy>();
			}

			m_IonSound.SetFlaggedForRemoval(true);
			Destroy(this.gameObject);
			return;
		}

		Vector3 curPos = m_Sprite.position;
		curPos.z = 0;
		Vector3 moveVec = (m_TargetPos - curPos).normalized;
		m_Sprite.position += moveVec * MovementSpeed * Time.deltaTime;

		Scorch();
	}

	void Scorch()
	{
		// A mark is added only after the impact point has moved ScorchDistance from the last one.
		// With 16, a move of 10 adds none and a move of 16 adds one.
		if(Vector3.Distance(m_ImpactPosition, m_LastScorchPos) >= ScorchDistance)
		{
			m_LastScorchPos = m_ImpactPosition;
			Transform newScorch = Instantiate(prefabScorch) as Transform;
			Vector3 pos = m_LastScorchPos;
			pos.z = 195;
			newScorch.GetComponent<Sprite>().position = pos;
			newScorch.RotateAroundLocal(new Vector3(0,0,1), Random.Range(0.0f, 359.0f));
		}
	}
}
