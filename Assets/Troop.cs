//--------------------------------
// The class that handles a single
// instance of a troop
//--------------------------------
using UnityEngine;

/// <summary>
/// Hidden until its launch delay runs out, then flies at its target's offset point and hits it once
/// on arrival.
/// </summary>
public class Troop : MonoBehaviour
{
	public int iTeam = 1;
	public Material[] textures;
	public float fMovementSpeed = 5.0f;

	public Transform target;
	
	public float fRadius = 15.0f;		// Radius to detect nearest target building around them
	
	private Vector3 direction;
	
	private float fLaunchDelay;			// A delay before this landing craft launches

	private Sprite m_Sprite;

	public Transform prefabBlood;
	
	private Vector3 m_TargetOffset;
	
	private Vector3 m_LastTargetPos;
	
	private int m_iLastDirection = -1;

//-----------------------------
	void Start() 
	{		
		// Unreachable, so the first SetTarget always works out direction and texture.
		m_LastTargetPos = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		
		m_Sprite = GetComponent<Sprite>();

		// Must come after fetching the sprite, whose position SetTarget reads.
		if (target != null)
		{
			SetTarget(target);
		}

		// Hide the troop until its launched
		renderer.enabled = false;
	}
	
	// Clean up some stats
	void OnDestroy()
	{
		if (target != null)
		{
			// Undoes the +1 that Launch added to the building.
			target.GetComponent<BaseBuilding>().ModifyIncomingAttackForce(-1);
		}
	}
	
	public void Kill()
	{
		// Safety check
		if (m_Sprite == null) return;
		
		// Turn on their blood trail to show they've been punctured
		Transform blood = Instantiate(prefabBlood) as Transform;
		if (blood.GetComponent<Sprite>() == null) return;
		
		blood.GetComponent<Sprite>().position = m_Sprite.position + new Vector3(0, 0, 1);
		
		// Destroy the troop from play
		Destroy(gameObject);
	}
	
//-----------------------------
	void Update() 
	{
		// Wait until its time to launch
		fLaunchDelay -= Time.deltaTime;
		// With no delay set, the first frame with a positive deltaTime already passes.
		if (fLaunchDelay >= 0.0f) return;
		
		// Show us ma!
		renderer.enabled = true;
		
		// Handle movement towards the target
		if (target != null)
		{
			// If the BaseBuilding that was our target has been disabled, since we're not a fairy we get blasted
			if (target.GetComponent<BaseBuilding>() != null && target.GetComponent<BaseBuilding>().enabled == false)
			{
				Kill();
				return;
			}

			// Keep updating the target in case we missed our target's building footprint or the target has become invalid
			SetTarget(target);
			
			// Update the position of the troop
			m_Sprite.position += direction * fMovementSpeed * Time.deltaTime;
			
			Vector3 targPos = Scale2D.ScreenToWorldPosition(target.transform.position + Scale2D.Scale(m_TargetOffset));
			targPos.z = 0;
			Vector3 myPos = transform.GetComponent<Sprite>().position;
			myPos.z = 0;
			float distToTarget = Vector3.Distance(myPos, targPos);
			
			// Within fRadius the building takes 1 point from iTeam, if it is still enabled.
			if (distToTarget <= fRadius)
			{
				if (target.GetComponent<BaseBuilding>().enabled)
				{
					target.GetComponent<BaseBuilding>().TakeAttack(1, iTeam);
				}
			
				Destroy(gameObject);
			}
		}
		else
		{
			// Our target got blown up, so we just go away
			Kill();
			return;
		}		
	}
	
	// Start the landing craft and move the trooper towards that target
	public void Launch(Transform newTarget, float fDelay, Vector3 offset)
	{
		m_TargetOffset = offset;
		fLaunchDelay = fDelay;
		target = newTarget;
		newTarget.GetComponent<BaseBuilding>().ModifyIncomingAttackForce(1);
	}
	
	public void SetTeam(int iNewTeam)
	{
		iTeam = iNewTeam;
	}
	
	public int Team()
	{
		return iTeam;
	}
	
	// Set the new target to move towards
	public void SetTarget(Transform newTarget)
	{
		target = newTarget;
				
		// Direction and facing change only when the target moves, so the troop keeps its heading
		// and the call from Update each frame is cheap.
		if (m_LastTargetPos == newTarget.position) return;
		
		m_LastTargetPos = newTarget.position;
		
		// Set the direction of movement
	    Vector3 targPos = Scale2D.ScreenToWorldPosition(target.transform.position + Scale2D.Scale(m_TargetOffset));
	    Vector3 myPos = m_Sprite.position;
		targPos.z = 0;
		myPos.z = 0;
		
		// Which direction are we fly 
        float angle = Mathf.Atan2(targPos.x - myPos.x, targPos.y - myPos.y) * Mathf.Rad2Deg;
        
        if (angle < 0) angle += 360.0f;
        
        int direction = 2;
		
		int offset = 0;
		if (Team() == 1)
			offset = 25;
		else
			offset = 20;
			
		float frameRate = 0.033f;
		
        // 0 is facing forward, 4 is facing backwards
        if (angle > 337.5f || angle <= 22.5f)
		{
			direction = 0;
			
			// Restarts the animation only when the sector changes.
			if (direction != m_iLastDirection)
			{
				m_Sprite.PlayAnimation(0, offset, frameRate);
			}
		}
        else if (angle > 22.5f && angle <= 67.5f)
		{
			direction = 1;

			if (direction != m_iLastDirection)
			{
				m_Sprite.PlayAnimation(0, offset, frameRate, true);
			}
		}
        else if (angle > 67.5f && angle <= 112.5f)
		{
			direction = 2;
			
			if (direction != m_iLastDirection)
			{
				m_Sprite.PlayAnimation(0, offset, frameRate, true);
			}
		}
        else if (angle > 112.5f && angle <= 157.5)
		{
			direction = 3;
			
			if (direction != m_iLastDirection)
			{
				m_Sprite.PlayAnimation(0, offset, frameRate, true);
			}
		}
        else if (angle > 157.5f && angle <= 202.5f)
		{
			direction = 4;
			
			if (direction != m_iLastDirection)
			{
				m_Sprite.PlayAnimation(0, offset, frameRate);
			}
		}
        else if (angle > 202.5 && angle <= 247.5f)
		{
			direction = 3;
			
			if (direction != m_iLastDirection)
			{
				m_Sprite.PlayAnimation(0, offset, frameRate);
			}
		}
        else if (angle > 247.5f && angle <= 292.5f)
		{
			direction = 2;
			
			if (direction != m_iLastDirection)
			{
				m_Sprite.PlayAnimation(0, offset, frameRate);
			}
		}
        else if (angle > 292.5f && angle <= 337.5f)
		{
			direction = 1;
			
			if (direction != m_iLastDirection)
			{
				m_Sprite.PlayAnimation(0, offset, frameRate);
			}
		}
		
		m_iLastDirection = direction;
		
		if (Team() == 2)
		{
			// Team 2 uses materials 5 to 9, so textures needs ten entries.
			direction += 5;
		}
		
		// Set the texture to match the facing direction
        renderer.sharedMaterial = textures[direction];
		
		// A target point on the troop normalizes to zero, so the troop stands still.
		this.direction = targPos - myPos;
		this.direction.Normalize();
	}
};
