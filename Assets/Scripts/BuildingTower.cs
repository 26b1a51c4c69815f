/*
 * A defensive building that, on top of the base regeneration and beam, fires a projectile at an
 * enemy troop within Range each time it finishes reloading. Its textures are chosen by team alone,
 * with no strength variants.
 */
using UnityEngine;

/// <summary>
/// Defensive building type
/// </summary>
public class BuildingTower : BaseBuilding 
{
   public float ReloadTime = 2.0f;
   public float Range = 200.0f;
   private float ReloadTick = 0.0f;

   public Transform prefabProjectile;

   public Vector3 TurretOffset;

	// Use this for initialization
   public override void Start () 
   {
      base.Start();
	}
	
	// Update is called once per frame
   public override void Update () 
   {
      UpdateSpawning();
      UpdateLine();

      UpdateFiring();
	}

   public override void SetBuildingTexture()
   {
      renderer.material = textures[iTeam];
   }

   private void UpdateFiring()
   {
      // ReloadTick resets only when a shot is fired, so a reloaded tower with no enemy in range
      // checks every frame and fires as soon as one comes close. Neutral towers reload but never
      // fire.
      if(ReloadTick <= ReloadTime)
      {
         ReloadTick += Time.deltaTime;
      }
      else
      {
         if(Team() == 0)
         {
            return;
         }
         Fire();
      }
   }

   private void Fire()
   {
      GameObject[] troops = GameObject.FindGameObjectsWithTag("Troop");

      // Troops of the tower's own team are skipped, and the first enemy within Range, in the order
      // FindGameObjectsWithTag returns them, gets the shot.
      foreach(GameObject troop in troops)
      {
         Troop theTroop = troop.GetComponent<Troop>();

         if(theTroop.Team() == Team())
         {
            continue;
         }

         Sprite sprite = theTroop.GetComponent<Sprite>();

         if(Vector3.Distance(sprite.position,m_Sprite.position) <= Range)
         {
            BDAudioManager.Instance.PlaySound((AudioClip)Resources.Load("Audio/FX/Attacks/attack_tower"));

            Transform newTransform = Instantiate(prefabProjectile) as Transform; 
            newTransform.GetComponent<Sprite>().position = m_Sprite.position + TurretOffset;
            newTransform.GetComponent<TowerProjectile>().SetTarget(theTroop.transform); 
            ReloadTick = 0.0f;

            break;
         }
      }
   }
}
