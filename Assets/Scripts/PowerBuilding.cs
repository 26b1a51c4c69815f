using UnityEngine;

/// <summary>
/// Derived type for buildings that produces energy
/// </summary>
public class PowerBuilding : BaseBuilding 
{
   public int   EnergyPerTick = 5;
   public float TickDelay = 3.0f;

   private float m_fTick;
   private Stats m_Stats;

   /// <summary>
   /// Use this for initialization
   /// </summary>
   override public void Start()
   {
      base.Start();
      m_Stats = Stats.Instance;
   }

   /// <summary>
   /// Set the buildings texture & appearance
   /// </summary>
   public override void SetBuildingTexture()
   {
      renderer.material = textures[iTeam];
   }

   /// <summary>
   /// Update is called once per frame
   /// </summary>
   public override void Update()
   {
      UpdateSpawning();
      UpdateLine();
      UpdateEnergy();
   }

   /// <summary>
   /// Update the energy of the player
   /// </summary>
   private void UpdateEnergy()
   {
      // Only team 1 buildings add energy.
      if(Team() != 1)
      {
         return;
      }

      m_fTick += Time.deltaTime;
      if(m_fTick >= TickDelay)
      {
         // Resetting to zero drops any overshoot, so with the defaults energy rises by 5 every 3
         // seconds or slightly longer.
         m_fTick = 0.0f;
         m_Stats.ModifyEnergy(EnergyPerTick);
      }
   }
}
