/*
 * Static entry point for dealing damage and for the line-of-sight and hitscan queries that lead to
 * it. The Attack overloads wrap the damage data in a DamageInfo and hand it to a FightLogic or a
 * Hitbox, which returns the resolved result; the bool forms report whether a result came back.
 * ShootHitscan walks the colliders along a ray, nearest first, damaging hitboxes and spawning
 * impact, decal and tracer effects through VFXController. It stops at the first surface that
 * blocks the shot. The layer masks are built from layer names when the class is first initialized.
 */
namespace FPS
{
    using UnityEngine;
    using System;

    /// @file FightLogicHelper.cs
    /// @brief This file contains the FightLogicHelper class.
    
    public class FightLogicHelper
    {
		#region Layer Masks

		public static int LAYER_MASK_DEFAULT = 1 << LayerMask.NameToLayer("Default");
		public static int LAYER_MASK_EXPLOSION = (1 << LayerMask.NameToLayer("Default"))
												 | (1 << LayerMask.NameToLayer("Player"))
												 | (1 << LayerMask.NameToLayer("Enemy"))
		                                         | (1 << LayerMask.NameToLayer("Hitbox"));
		/// <summary>
		/// Covers everything except the listed layers, so player shots pass through Player and
		/// Enemy colliders and register on any other layer.
		/// </summary>
		public static int LAYER_MASK_PLAYER_HITSCAN =
												~((1 << LayerMask.NameToLayer("Ignore Hitscan"))
												  | (1 << LayerMask.NameToLayer("Projectile"))
												  | (1 << LayerMask.NameToLayer("Player"))
												  | (1 << LayerMask.NameToLayer("Enemy"))
												  );
		/// <summary>
		/// Unlike the player mask, this one keeps the Player layer, so enemy shots can strike the
		/// player while passing through other enemies.
		/// </summary>
		public static int LAYER_MASK_ENEMY_HITSCAN =
													~((1 << LayerMask.NameToLayer("Ignore Hitscan"))
													  | (1 << LayerMask.NameToLayer("Projectile"))
													  | (1 << LayerMask.NameToLayer("Enemy"))
													  );
		public static int LAYER_MASK_ENEMY_ENGAGE =
													(1 << LayerMask.NameToLayer("Default"))
													;
		public static int LAYER_MASK_ENEMY_ATTACK = (1 << LayerMask.NameToLayer("Default"))
													| (1 << LayerMask.NameToLayer("Enemy"))
			;

		#endregion

		#region Public Functions

		public static DamageInfo Attack(FightLogic victim, DamageData damageData)
		{
			return Attack(null, victim, damageData);
			
        }

		public static DamageInfo Attack(FightLogic attacker, FightLogic victim, DamageData damageData)
		{
			// Each attack works on a new DamageData built from the caller's, so the victim
			// receives a separate instance from the one passed in.
			damageData = new DamageData(damageData);
	        DamageInfo damageInfo = new DamageInfo(attacker, victim, damageData);

			return victim.TakeDamage(damageInfo);
        }

		public static bool Attack(FightLogic victim, DamageData damageData,
		                          out DamageInfo damageInfo)
		{
			return Attack(null, victim, damageData, out damageInfo);
        }

		public static bool Attack(FightLogic attacker, FightLogic victim, DamageData damageData,
		                          out DamageInfo damageInfo)
		{
			damageInfo = Attack(attacker, victim, damageData);

			// A null result from TakeDamage is reported as false.
			return damageInfo != null;
        }

		public static DamageInfo Attack(Hitbox hitbox, DamageData damageData)
		{
			return Attack(null, hitbox, damageData);

		}

		public static DamageInfo Attack(FightLogic attacker, Hitbox hitbox, DamageData damageData)
		{
			damageData = new DamageData(damageData);

			DamageInfo damageInfo = new DamageInfo(attacker, hitbox, damageData);

			// Hitbox.TakeDamage returns the DamageInfo it was given, so for hitboxes the result is
			// not null and the bool overloads return true.
			return hitbox.TakeDamage(damageInfo);
        }

		public static bool Attack(Hitbox hitbox, DamageData damageData,
		                          out DamageInfo damageInfo)
		{
			return Attack(null, hitbox, damageData, out damageInfo);
        }

		public static bool Attack(FightLogic attacker, Hitbox hitbox, DamageData damageData,
		                          out DamageInfo damageInfo)
		{
			damageInfo = Attack(attacker, hitbox, damageData);

			return damageInfo != null;
        }

		public static bool CheckInSight(Transform origin, Transform target, float fov)
		{
			return CheckInSight(origin, target, fov, 1 << LayerMask.NameToLayer("Default"));
		}

		/// <summary>
		/// fov is compared with the angle between the origin's forward direction and the target, so
		/// it acts as a half-angle. With fov 60, a target 70 degrees to the side fails before any
		/// cast.
		/// </summary>
		public static bool CheckInSight(Transform origin, Transform target, float fov, int layerMask)
		{			
			if (Vector3.Angle(origin.forward, target.position - origin.position) > fov) {
				return false;
			}
			
			// Both ends are lifted one unit so the cast runs above ground level. Its length is the
			// distance between the unlifted positions.
			var start = origin.position + Vector3.up;
			var dir = target.position + Vector3.up - start;
			var maxDistance = Vector3.Distance(origin.position, target.position);
			
			var ray = new Ray(start, dir);
			
			RaycastHit hitInfo;
			// The first non-trigger collider hit on the mask decides the result: the target itself
			// means in sight, and anything else means blocked.
			if (Physics.SphereCast(ray, 0.05f, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.Ignore)) {
				
				Debug.DrawRay(ray.origin, ray.direction * maxDistance, Color.red);
				
				if (hitInfo.transform == target) {
					return true;
				} else {
					return false;
				}
			}
			Debug.DrawRay(ray.origin, ray.direction * maxDistance, Color.green);

			// Nothing on the mask lay in the way, which also counts as in sight, for example when
			// the target's own layer is outside the mask.
			return true;
		}

		public static void ShootHitscan(Vector3 origin, Vector3 direction, float maxDistance,
		                                LayerMask layerMask,
		                                FightLogic attacker, DamageData damageData,
		                                ExplosionData explosionData, bool canPenetrateTarget,
		                                Action<RaycastHit, DamageInfo, SurfaceType> onHit = null)
		{
			// Triggers are included so trigger hitboxes are hit. RaycastAll returns hits in no set
			// order, hence the sort by distance.
			RaycastHit[] hits = Physics.RaycastAll(origin, direction, maxDistance, layerMask, QueryTriggerInteraction.Collide);

			Array.Sort<RaycastHit>(hits, (x, y) => x.distance.CompareTo(y.distance));

			for (int i = 0; i < hits.Length; i++)
			{
				RaycastHit hit = hits[i];
				Hitbox hitbox = hit.collider.GetComponent<Hitbox>();

				// The explosion spawns only at the nearest hit, facing out of the surface, and is
				// fired at once with the given data.
				if (i == 0 && explosionData != null && explosionData.ExplosionPrefab != null)
				{
					var explosion = MonoBehaviour.Instantiate(explosionData.ExplosionPrefab, hit.point, Quaternion.LookRotation(-hit.normal));
					explosion.AutoExplode = false;
					explosion.Explode(explosionData);
				}

				DamageInfo damageInfo = null;
				// Hits without a hitbox keep damageInfo null, and onHit receives that null.
				if (hitbox != null)
				{
					damageInfo = Attack(attacker, hitbox, damageData);
				}

				SurfaceInfo surfaceInfo = hit.collider.GetComponent<SurfaceInfo>();
				// A collider without a SurfaceInfo, or one without its data, is treated as a Default surface.
				SurfaceType surfaceType = surfaceInfo == null || surfaceInfo.SurfaceTypeData == null ? SurfaceType.Default : surfaceInfo.SurfaceTypeData.SurfaceType;

				VFXController.ShowImpactFX(surfaceType, hit.point, Quaternion.LookRotation(hit.normal));
				onHit?.Invoke(hit, damageInfo, surfaceType);

				// Flesh gets a wound instead of a bullet hole, and a ray goes up to 5 units behind
				// the hit point to put a splatter on a Default-layer wall.
				if (surfaceType == SurfaceType.Flesh)
				{
					VFXController.ShowBullethole(surfaceType, hit.point, Quaternion.LookRotation(-hit.normal), hit.transform);
					RaycastHit wallHit;
					if (Physics.Raycast(hit.point, -hit.normal, out wallHit, 5f,
						1 << LayerMask.NameToLayer("Default"), QueryTriggerInteraction.Ignore))
					{
						VFXController.DrawSplatterDecal(surfaceType, wallHit.point, Quaternion.LookRotation(-wallHit.normal), wallHit.transform);
					}
				}
				else
				{
					// Non-flesh holes get a random roll about the surface normal, so repeated
					// holes are not all aligned the same way.
					VFXController.ShowBullethole(surfaceType, hit.point,
						 Quaternion.LookRotation(-hit.normal) * Quaternion.Euler(new Vector3(0f, 0f, UnityEngine.Random.Range(0f, 360f))),
						hit.transform);
				}
				
				// The tracer starts one unit along the shot direction from the origin and ends at
				// this hit, so each hit walked gets its own tracer.
				VFXController.ShowTracer(origin + direction.normalized, direction, hit.point, 100f);
				
				// A hit without a Hitbox ends the shot, and so does any hitbox when penetration is
				// off. With penetration on, the loop continues only through consecutive hitboxes:
				// two hitboxes followed by a wall damages both and ends at the wall.
				if (hitbox == null || (hitbox != null && !canPenetrateTarget)) {
					return;
				}
			}
		}

		public static void ShootProjectile(Vector3 origin, Vector3 direction,
		                                   Projectile projectile, ProjectileData projectileData,
		                                   DamageData damageData,
		                                   ExplosionData explosionData)
		{
			// A null projectile fires nothing.
			if (projectile != null)
			{
				projectile.Launch(origin, direction, projectileData, damageData, explosionData);
			}
		}
		
		#endregion
	}
}
