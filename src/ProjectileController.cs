/*
 * Renders one projectile's particles from positions written into its dotsPosition/dotsRotation
 * values. OnBind spawns the muzzle flash and projectile from the particle pool, Update follows the
 * latest values each frame, and OnDyingInternal despawns the projectile, plays the impact effect
 * and destroys this object. The values must be set before OnBind, which reads them for initial
 * placement.
 */
using PathologicalGames;
using UnityEngine;

/**
 * 弹道绑定Prefab后, 会出现的一些逻辑!
 */
public class ProjectileController : MonoBehaviour
{
    public bool syncMuzzleRotation = true;
    public GameObject impactParticle;
    public bool syncImpactRotation = true;


    public GameObject projectileParticle;
    public bool syncProjectileRotation = true;


    public GameObject muzzleParticle;


    private Transform projectileInstance;

    private bool delayNextAddTrail;
    private bool isDying;

    //Dots同步相关
    public utils.AsyncVal<Vector3> dotsPosition = new utils.AsyncVal<Vector3>();
    public utils.AsyncVal<Quaternion> dotsRotation = new utils.AsyncVal<Quaternion>();


    private static SpawnPool getParticlesPool()
    {
        return PoolManager.Pools[ConfigService.POOL_PARTICLES];
    }

    public void OnBind()
    {
        var poolParticle = getParticlesPool();

        // The muzzle flash is decoration, skipped when FpsService disables decorative particles,
        // and returned to the pool after 1.5 seconds.
        if (FpsService.getInstance().EnableDecorationParticleSystems && muzzleParticle != null)
        {
            var instance = poolParticle.Spawn(muzzleParticle, Vector3.zero, muzzleParticle.transform.localRotation);
            if (syncMuzzleRotation)
            {
                instance.SetPositionAndRotation(dotsPosition.val, dotsRotation.val);
            }
            else
            {
                instance.position = dotsPosition.val;
            }

            poolParticle.Despawn(instance, 1.5f);
        }

        if (projectileParticle != null)
        {
            //1: 生成射弹:
            projectileInstance = poolParticle.Spawn(projectileParticle);
            //2:给射弹的根位置摆放位置.
            var trailRenderer = projectileInstance.GetComponent<TrailRenderer>();
            if (trailRenderer != null)
            {
                // Emission is turned off before the pooled object is moved to the start point, so
                // the trail does not draw a line from where it was left.
                trailRenderer.emitting = false;
            }

            projectileInstance.SetPositionAndRotation(dotsPosition.val, dotsRotation.val);


            if (trailRenderer != null)
            {
                // Emission comes back on in the next Update, once the object is in place.
                delayNextAddTrail = true;
            }
        }
    }

    void Update()
    {
        // Once dying, the projectile may already be pooled, so it is no longer moved.
        if (isDying)
        {
            return;
        }

        OnPositionInternal(dotsPosition.val);
        OnRotationInternal(dotsRotation.val);

        if (delayNextAddTrail)
        {
            if (projectileInstance != null)
            {
                var trailRenderer = projectileInstance.GetComponent<TrailRenderer>();
                if (trailRenderer != null)
                {
                    trailRenderer.emitting = true;
                    // Child 0's renderer is shown together with the trail; OnDyingInternal hides
                    // it again.
                    projectileInstance.GetChild(0).GetComponent<Renderer>().enabled = true;
                }
            }

            delayNextAddTrail = false;
        }
    }

    private void OnPositionInternal(Vector3 value)
    {
        if (projectileInstance != null)
        {
            projectileInstance.position = value;
        }
    }

    private void OnRotationInternal(Quaternion value)
    {
        if (syncProjectileRotation && projectileInstance != null)
        {
            projectileInstance.rotation = value;
        }
    }

    public void OnDyingInternal(Vector3 pos, Quaternion rot)
    {
        var poolParticle = getParticlesPool();
        isDying = true;
        if (projectileInstance != null)
        {
            var trailRenderer =
                projectileInstance.GetComponent<TrailRenderer>();
            if (trailRenderer != null)
            {
                projectileInstance.GetChild(0).GetComponent<Renderer>().enabled = false;
                // The projectile stays pooled-out for the trail's lifetime plus 0.1 s so the trail
                // can fade: a 0.3 s trail despawns after 0.4 s.
                poolParticle.Despawn(projectileInstance, trailRenderer.time + 0.1f);
            }
            else
            {
                poolParticle.Despawn(projectileInstance);
            }
        }

        if (impactParticle != null)
        {
            var instance = poolParticle.Spawn(impactParticle, Vector3.zero, impactParticle.transform.localRotation);
            if (syncImpactRotation)
            {
                instance.SetPositionAndRotation(pos, rot);
            }
            else
            {
                instance.position = pos;
            }

            // The impact effect is returned to the pool after one second.
            poolParticle.Despawn(instance, 1);
        }

        Destroy(gameObject);
    }
}
