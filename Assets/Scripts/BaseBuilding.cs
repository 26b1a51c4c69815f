/*
 * Models a capturable building whose health doubles as its troop count. Start builds the selection
 * ring, the beam and the floating health text; Update then regenerates health and stretches the
 * beam while the building is selected. LaunchAttack turns half the health into Troop instances
 * that fly in rows of three toward a target. TakeAttack applies incoming hits and, when health
 * reaches zero, can change the owner, play capture effects and end the level. Every health change
 * goes through ModifyHealth, which clamps health between 0 and iMaxHealth and refreshes the text,
 * while team numbers 0, 1 and 2 select textures and health-text offsets.
 */
using UnityEngine;

public class BaseBuilding : MonoBehaviour
{
   public enum BEAM_COLOUR
   {
      YELLOW,
      BLUE,
   };

   public enum TeamType
   {
      TEAM_NEUTRAL = 0,
      TEAM_FRIENDLY = 1,
      TEAM_ENEMY = 2,
   };

   public Material materialBeamBlue;
   public Material materialBeamYellow;
   
   /// <summary>
   /// When nonzero, LaunchAttack sends exactly this many troops instead of half the health, but
   /// health is still halved when ReduceHealthOnSpawn is set.
   /// </summary>
   public int ForcedSpawnCount = 0;
   public int iTeam = 0;
   public int iHealth = 5;
   public int iMaxHealth = 5;
   bool m_bSelected = false;
   public int m_iTroopsToLaunch = 0;   
   /// <summary>
   /// Seconds between each one-point health regeneration in UpdateSpawning.
   /// </summary>
   public float fSpawnSpeed = 1.0f;
   public Transform attackTarget;
   public Material[] textures;
   public bool CustomTexture = false;
   private Vector3 screenPos;

   /// <summary>
   /// This class only stores this value and changes it through the accessors below; none of its own
   /// logic reads it.
   /// </summary>
   public int m_iIncomingAttackForce = 0;
   public float fSpawnTick = 0.0f;

   public Transform prefabTroop;
   public Transform prefabSelectionRing;
   public Transform prefabSelectionBeam;
   public Transform prefabHealhText;

   private Vector3 healthPositionOriginal;

   public Vector3 healthOffsetNeutral;
   public Vector3 healthOffsetPlayer;
   public Vector3 healthOffsetAI;

   public Vector3 selectionHighlightOffset;
   public Vector3 selectionHighlightScale;

   public TextMesh textHealth;

   private Transform selectionRing;
   private Transform selectionBeam;
   
   public bool Targettable = true;

   public bool CaptureLoses = false;
   public bool DestroyOnCaptured = false;

   public bool Spawn = true;
   public bool ReSpawn = true;
   public bool DisplayHealth = true;
   public bool ReduceHealthOnSpawn = true;
   public bool CaptureEffect = true;
   public bool PlayCaptureSound = true;
   
   protected Sprite m_Sprite;

   public BaseBuilding[] CantAttackList;
   public bool TransferControlOnCapture = true;

   public bool IgnoredByAI = false;
   public bool IgnoredByStats = false;


   public virtual void Awake()
   {
   }
   
	// Use this for initialization
   public virtual void Start () 
   {
      // Start needs a Sprite component on the same object, because its position anchors the ring,
      // the health text and any capture effect.
      m_Sprite = GetComponent<Sprite>();

      healthPositionOriginal = m_Sprite.position;

      //create the building's selection ring
      selectionRing = Instantiate(prefabSelectionRing) as Transform;
      selectionRing.transform.position = Scale2D.WorldPosition(healthPositionOriginal + selectionHighlightOffset);
      // A zero scale vector keeps the prefab's own ring size; any other vector multiplies the
      // ring's scale axis by axis.
      if(selectionHighlightScale.magnitude != 0.0f)
      {
         Vector3 newScale = selectionRing.transform.localScale;
         newScale.Scale(selectionHighlightScale);
         selectionRing.transform.localScale = newScale;
      }

      //create the building's selection beam
      selectionBeam = Instantiate(prefabSelectionBeam) as Transform;
      // This call has to come after the beam is created, because SetSelected resizes and
      // deactivates it.
      SetSelected(false);

      Transform newtextHealth = Instantiate(prefabHealhText) as Transform;
      textHealth = newtextHealth.GetComponent<TextMesh>(); 

      ShowHealth(DisplayHealth); 

      // The health text has to exist before these two calls, which move it and write to it.
      // SetTeam lifts health to at least 1, and adding iMaxHealth then always clamps, so every
      // building starts at full health.
      SetTeam(iTeam);
      ModifyHealth(iMaxHealth);    
	}
	
	// Update is called once per frame
   public virtual void Update () 
   {
      UpdateSpawning();
      UpdateLine();
	}

   public void ShowHealth(bool bFlag)
   {
      textHealth.renderer.enabled = bFlag;
   }

   public void SetBeamColour(BEAM_COLOUR newColour)
   {
      switch(newColour)
      {
      case BEAM_COLOUR.YELLOW:
         {
            selectionBeam.renderer.material = materialBeamYellow;
         }
         break;
      case BEAM_COLOUR.BLUE:
         {
            selectionBeam.renderer.material = materialBeamBlue;
         }
         break;
      }
   }

   protected void UpdateLine()
   {
      if(!m_bSelected)
      {
         return;
      }

      // The beam runs from the building to the object tagged "OuyaTarget", so that object has to
      // exist whenever a building is selected.
      Transform targetTransform = GameObject.FindGameObjectWithTag("OuyaTarget").transform;
      Vector3 finalPosition = new Vector3(targetTransform.position.x, targetTransform.position.y, 5.0f);
      finalPosition.z = transform.position.z;

      // The beam sprite sits at the midpoint, is stretched along y to the full distance and turned
      // so its up axis points at the target. For example, a target 100 units to the right gives a
      // y scale of 100 with the beam centred 50 units right, at a fixed depth of 195.
      Vector3 beamVector = finalPosition - transform.position;

      float length = beamVector.magnitude;
      beamVector /= 2.0f;

      Vector3 newPos = transform.position + beamVector;
      newPos.z = 195.0f;

      selectionBeam.transform.position = newPos;

      Vector3 newScale = selectionBeam.transform.localScale;
      newScale.y = length;
      selectionBeam.transform.localScale = newScale;

      selectionBeam.up = beamVector.normalized;
   }

   protected void UpdateSpawning()
   {
      // Neutral buildings (team 0) never regenerate.
      if(iTeam == 0)
      {
         return;
      }

      if(ReSpawn)
      {
         fSpawnTick += Time.deltaTime;
         if(fSpawnTick >= fSpawnSpeed)
         {
            // Resetting the tick to zero instead of subtracting fSpawnSpeed discards the overshoot
            // of the last frame.
            fSpawnTick = 0.0f;
            ModifyHealth(1);
         }
      }
   }
   
   public bool Selected()
   {
      return m_bSelected;
   }
   
   public void SetSelected(bool bFlag)
   {
      // Collapsing the beam length on deselection keeps an old length from showing if the building
      // is selected again before UpdateLine runs.
      if(!bFlag)
      {
         Vector3 newScale = selectionBeam.localScale;
         newScale.y = 0.0f;
         selectionBeam.localScale = newScale;
      }

      selectionBeam.gameObject.active = bFlag;
      m_bSelected = bFlag; 
      ShowSelectionRing(m_bSelected);
   }

   public void ShowSelectionRing(bool bFlag)
   {
      selectionRing.renderer.enabled = bFlag;
   }

   public int IncomingAttackForce()
   {
      return m_iIncomingAttackForce;
   }

   public void ModifyIncomingAttackForce(int iMod)
   {
      m_iIncomingAttackForce += iMod;
   }

   public void SetIncomingAttackForce(int iValue)
   {
      m_iIncomingAttackForce = iValue;
   }

   public int Health()
   {
      return iHealth;
   }
   
   public int MaxHealth()
   {
      return iMaxHealth;
   }

   public int Team()
   {
      return iTeam;
   }
    
   public virtual void SetBuildingTexture()
   {
      if(CustomTexture)
      {
         return;
      }

      int iStrength = 0;

      // Maximum health picks one of three strength variants, and the textures are laid out in
      // blocks of three per team. For example, team 2 with max 20 uses index 7, and any max other
      // than 20 or 30 uses the first variant.
      switch(MaxHealth())
      {
      case 10:
         iStrength = 0;
         break;
      case 20:
         iStrength = 1;
         break;
      case 30:
         iStrength = 2;
         break;
      }

      renderer.material = textures[iTeam*3+iStrength];

   }

   public void SetTeam(int iNewTeam)
   {
      // A building that reaches this with zero health is raised to 1, so it never belongs to its
      // new team while empty.
      if(iHealth <= 0)
      {
         iHealth = 1;
      }

      iTeam = iNewTeam;

      SetBuildingTexture();

      switch(iTeam)
      {
      case 0:
         textHealth.transform.position = Scale2D.WorldPosition(healthPositionOriginal + healthOffsetNeutral);
         break;
      case 1:
         textHealth.transform.position = Scale2D.WorldPosition(healthPositionOriginal + healthOffsetPlayer);
         break;
      case 2:
         textHealth.transform.position = Scale2D.WorldPosition(healthPositionOriginal + healthOffsetAI);
         break;
      }
   }

   public void LaunchAttack(Transform newTarget)
   {
      // A building needs at least 2 health to attack, so an attack can never empty it.
      if(iHealth <= 1)
      {
         return;
      }

      attackTarget = newTarget;

      if(ForcedSpawnCount != 0)
      {
         m_iTroopsToLaunch = ForcedSpawnCount;
      }
      else
      {
         // Integer division applies here: health 7 sends 3 troops and, with ReduceHealthOnSpawn,
         // leaves 4 behind.
         m_iTroopsToLaunch = iHealth/2;
      }

      if(ReduceHealthOnSpawn)
      {
         ModifyHealth(-iHealth/2);
      }

      float fDelay = 0.0f;
      Vector3 screenPos = Scale2D.ScreenToWorldPosition(transform.position + new Vector3(0,0,-1));
      Vector3 fromVec = newTarget.position - transform.position;
      // Turning the direction to the target by 90 degrees about z gives a sideways axis for
      // spreading each row.
      fromVec = Quaternion.Euler(0,0,90)*fromVec;
      fromVec = fromVec.normalized;
      int iCounter = 0;
      int iRow = 0;
      for(int i=0;i<m_iTroopsToLaunch;i++)
      {
         Transform tempTransform = Instantiate(prefabTroop) as Transform;
         Troop tempTroop;
         tempTroop = tempTransform.GetComponent<Troop>(); 

         Vector3 row = fromVec*10;

         // Troops form rows of three: the first in the centre, the second 10 units to one side and
         // the third 10 units to the other. The side troops start 0.15 seconds after the centre
         // one, and each full row adds 0.3 seconds. So health 14 sends 7 troops in three rows,
         // with the rows starting at 0, 0.3 and 0.6 seconds.
         switch(iCounter)
         {
         case 0:
            {
               row = new Vector3(0,0,0);
            }
            break;
         case 1:
            {
               row = -row;
            }
            break;
         }

         tempTroop.GetComponent<Sprite>().position = screenPos + row;

         float fOffset = 0.0f;
         if(iCounter == 1 || iCounter == 2)
         {
            fOffset += 0.15f;
         }
         tempTroop.Launch(attackTarget,fDelay+fOffset,row); 
         tempTroop.SetTeam(iTeam);
         iCounter++;
         if(iCounter == 3)
         {
            iCounter = 0;
            iRow++;
            fDelay += 0.3f;
         }
      }
   }  
   
   public void TakeAttack(int iDamage,int iAttackingTeam)
   {
      if(iTeam != iAttackingTeam)
      {
         ModifyHealth(-iDamage);

         // ModifyHealth clamps at zero, so this branch runs exactly when health has dropped to 0.
         if(iHealth <= 0)
         {
            if(TransferControlOnCapture)
            {
               if(iHealth == 0)
               {
                  ModifyHealth(1);
               }
               SetTeam(iAttackingTeam);
            }

            GameObject newCaptureEffect = null;
            // The attacker picks the effect and the sound. Team 1 gets the marine effect. Any
            // other team gets the alien effect and, when CaptureLoses is set, switches the game to
            // the defeat summary.
            if(iAttackingTeam == 1)
            {
               if(CaptureEffect)
               {
                  newCaptureEffect = Instantiate(Resources.Load("Prefabs/Effects/CaptureEffectMarine")) as GameObject; 
               }

               if(PlayCaptureSound)
               {
                  BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Attacks/captured_alien"));
               }
            }
            else
            {
               if(CaptureEffect)
               {
                  newCaptureEffect = Instantiate(Resources.Load("Prefabs/Effects/CaptureEffectAlien")) as GameObject;
               }

               if(PlayCaptureSound)
               {
                  BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Attacks/captured_marine"));
               }

               if(CaptureLoses)
               {
                  GameObject.Find ("GameState").GetComponent<GameState>().SwitchState (GameState.GAME_STATE.STATE_LEVEL_SUMMARY_DEFEAT);
               }
            }

            if(CaptureEffect && newCaptureEffect != null)
            {
               // The effect sits at the building's sprite position, moved 5 units along z.
               newCaptureEffect.GetComponent<Sprite>().position = m_Sprite.position + new Vector3(0,0,-5);
            }

            if(DestroyOnCaptured)
            {
               Destroy(this.gameObject);
            }
         }
      }
      else
      {
         // Troops of the building's own team arriving here add their damage value as health, up to
         // the maximum.
         ModifyHealth(iDamage);
      }
   }

   public bool CanAttack(BaseBuilding target)
   {
      // Returns false only when the target appears in CantAttackList, so an empty list allows
      // every target.
      foreach(BaseBuilding atk in CantAttackList)
      {
         if(atk == target)
         {
            return false;
         }
      }

      return true;
   }

   public void ModifyHealth(int iVal)
   {
      iHealth += iVal;
      // Health is clamped between 0 and iMaxHealth. For example, at 4 of 5, a gain of 3 gives 5
      // and a loss of 9 gives 0.
      if(iHealth >= iMaxHealth)
      {
         iHealth = iMaxHealth;
      }

      if(iHealth < 0)
      {
         iHealth = 0;
      }

      textHealth.GetComponent<TextMesh>().text = iHealth.ToString();
   }

}
