/*
 * Runs a boss fight around a single BaseBuilding sprite that switches between raised and lowered
 * on two countdowns. While raised, the building can be targeted, molehill spawners appear at
 * random positions, a charge effect plays and a nuke fires three seconds after each raise. While
 * lowered, the building cannot be targeted and is disabled. In phase one, once the building's
 * health falls to Phase2Health, a damaged texture, smoke and an explosion appear. Once the
 * building object is gone, a scorched sprite and a final explosion replace it, and nothing updates
 * outside the gameplay state.
 */
using UnityEngine;

public class Boss6Manager : MonoBehaviour 
{
   private bool bFirstFrame = true;

   public Boss6.BOSS6_PHASE m_CurrentPhase;   
   public int m_TotalHealth;
   public int Phase2Health = 250;
   public int Phase3Health = 100;

   public Sprite bossSprite;

   public float EyeActivationTimer = 30.0f;
   public float m_fEyeActivationTick;

   public float EyeDeactivationTimer = 30.0f;
   public float m_fEyeDeactivationTick;
   /// <summary>
   /// True while the boss is raised, which decides which countdown UpdateEye advances.
   /// </summary>
   bool bEyeUp = true;

   private bool m_bLaunchNuke = false;
   public float m_LaunchTick = 3.0f;

   public Transform prefabNuke;
   public Transform prefabChargeEffect;
   bool m_bCharging = false;

   public Texture textureDamaged;
   public Sprite scorchedSprite;

   public Sprite smokeSprite;
   public float SpawnDelay = 1.0f;
   private float SpawnTick;

   public Transform prefabExplosion;
   private Vector3 explosionPosition;
   public Transform prefabMolehill;


   void Start () 
   {
      ResetEyeActivationTimer();
      ResetEyeDeactivationTimer();
      // The position is captured once, so explosions still have a place after the boss sprite is
      // destroyed.
      explosionPosition = bossSprite.transform.position + new Vector3(0,0,-5);
   }

   void Update () 
   {
      if (GameState.Instance.State () != GameState.GAME_STATE.STATE_GAMEPLAY)
      {
         return;
      }

      // A destroyed bossSprite compares equal to null. The scorched sprite's active flag makes the
      // final explosion happen only once, and every later frame exits early.
      if (bossSprite == null && scorchedSprite.gameObject.active == false)
      {
         scorchedSprite.gameObject.active = true;
         Explode();
         return;
      }
      if (bossSprite == null && scorchedSprite.gameObject.active == true)
      {
         return;
      }

      // The nuke countdown started by RaiseBoss runs in every phase.
      if (m_bLaunchNuke)
      {
         m_LaunchTick -= Time.deltaTime;
         if(m_LaunchTick <= 0)
         {
            Nuke();
         }    
      }

      // The boss starts lowered, so its first raise comes EyeActivationTimer seconds into
      // gameplay.
      if(bFirstFrame)
      { 
         bFirstFrame = false;
         LowerBoss();
      }

      switch (m_CurrentPhase)
      {
      case Boss6.BOSS6_PHASE.PHASE_ONE:
             UpdatePhaseOne();
         break;

      case Boss6.BOSS6_PHASE.PHASE_TWO:
             UpdatePhaseTwo();
         break;
      }
   }

   void UpdatePhaseOne()
   {
      UpdateEye();

      // If the sprite is gone, the last health value read is kept.
      if (bossSprite != null)
         m_TotalHealth = bossSprite.GetComponent<BaseBuilding>().Health();

      if (m_TotalHealth <= Phase2Health)
      {
         SwitchPhase(Boss6.BOSS6_PHASE.PHASE_TWO);
      }
   }

   void UpdatePhaseTwo()
   {
      UpdateEye();
   }

   void UpdateEye()
   {
      if (bEyeUp)
      {
         UpdateEyeDeactivationTimer();         
      }
      else
      {
         UpdateEyeActivationTimer();         
      }
   }

   void SwitchPhase(Boss6.BOSS6_PHASE newPhase)
   {
      if (newPhase == Boss6.BOSS6_PHASE.PHASE_TWO)
      {
         if (bossSprite != null)
            bossSprite.transform.renderer.material.mainTexture = textureDamaged;

         smokeSprite.gameObject.active = true;
         Explode();
      }

      m_CurrentPhase = newPhase;
   }

   void Explode()
   {
      BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Bosses/4/explode"));

      Transform newExplosion = Instantiate(prefabExplosion) as Transform;
      newExplosion.position = explosionPosition;
      newExplosion.localScale *= 2.0f;
   }

   void UpdateEyeActivationTimer()
   {
      m_fEyeActivationTick -= Time.deltaTime;

      if (m_fEyeActivationTick <= 0.0f)
      {
         ResetEyeActivationTimer();
         RaiseBoss();
      }
   }

   void UpdateEyeDeactivationTimer()
   {
      if (!m_bLaunchNuke)
      {
         // Molehills are not spawned while a nuke is pending. RaiseBoss sets SpawnTick to
         // SpawnDelay beforehand, so the first molehill appears on the first frame after the nuke
         // fires.
         SpawnTick += Time.deltaTime;
         if(SpawnTick >= SpawnDelay)
         {
            SpawnTick = 0;
            Transform molehill = Instantiate(prefabMolehill) as Transform;
            molehill.GetComponent<Sprite>().position = new Vector3(Random.Range (150.0f,430.0f), Random.Range (50.0f,270.0f), 179.0f);

            molehill.GetComponent<Spawner>().SpawnCount = 30;
         }
      }

      m_fEyeDeactivationTick -= Time.deltaTime;

      // With the default 30-second timer, charging starts 16.5 seconds after the raise. It plays
      // only once, until LowerBoss clears the flag.
      if (m_fEyeDeactivationTick <= 13.5f && !m_bCharging)
      {
         m_bCharging = true;
         BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Bosses/6/boss6_charge"));
         Instantiate(prefabChargeEffect);
      }

      if (m_fEyeDeactivationTick <= 0.0f)
      {
         ResetEyeDeactivationTimer();
         LowerBoss();
      }
   }

   void ResetEyeDeactivationTimer()
   {
      m_fEyeDeactivationTick = EyeDeactivationTimer;
   }

   void ResetEyeActivationTimer()
   {
      m_fEyeActivationTick = EyeActivationTimer;
   }

   public void RaiseBoss()
   {
      SpawnTick = SpawnDelay;

      if (bossSprite != null)
      {
         bossSprite.transform.GetComponent<BaseBuilding>().Targettable = true;
         // Disabling the BaseBuilding component stops its Update, so the lowered boss does not
         // regenerate health.
         bossSprite.transform.GetComponent<BaseBuilding>().enabled = true;
      }

      ResetEyeDeactivationTimer();
      bEyeUp = true;
      //Play Raise Animation
      if (bossSprite != null)
      {
         bossSprite.PlayForwards = true;
         // Raising plays frames 0 to 23 forwards, and LowerBoss plays the same range backwards.
         bossSprite.PlayAnimation(0,23,0.033f);
      }
      m_bLaunchNuke = true;
      m_LaunchTick = 3.0f;

      // Each shake is added as a new component on the main camera, set to run for 2 seconds.
      CameraShake newCameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
      newCameraShake.shakeAmount = new Vector3(.5f,0.5f,0);
      newCameraShake.time = 2.0f;
   }

   void Nuke ()
   {
      m_bLaunchNuke = false;
      CameraShake newCameraShake = Camera.main.gameObject.AddComponent<CameraShake>();
      newCameraShake.shakeAmount = new Vector3(1.5f,1.5f,0);
      newCameraShake.time = 2.0f;

      Instantiate(prefabNuke);
      // The Nuke component is added by name to this manager's own object.
      gameObject.AddComponent("Nuke");
      BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Powers/nuke_launched"));
   }
   
   public void LowerBoss()
   {
      m_bCharging = false;

      if (bossSprite != null)
      {
         bossSprite.transform.GetComponent<BaseBuilding>().Targettable = false;
         bossSprite.transform.GetComponent<BaseBuilding>().enabled = false;
      }

      ResetEyeActivationTimer();
      bEyeUp = false;
      //Play Lower Animation
      if (bossSprite != null)
      {
         bossSprite.PlayForwards = false;
         bossSprite.PlayAnimation(23,0,0.033f);
      }
   }
}
