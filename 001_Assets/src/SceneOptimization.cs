/*
 * Applies a quality level to every child of this object, inactive ones included: level 0 stops and
 * clears particle systems, any higher level plays them, and only from level 2 are shadows and
 * lights switched on. OptimizaMethod itself runs only the particle step.
 */
using UnityEngine;

public class SceneOptimization : MonoBehaviour
{
    public virtual void OptimizaMethod(int level)
    {
        OptimizaParticle(level);
    }

    protected void OptimizaOther(int level)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            r.castShadows = level >= 2;
            r.receiveShadows = level >= 2;
        }
    }

    protected void OptimizaLight(int level)
    {
        foreach (Light l in GetComponentsInChildren<Light>(true))
        {
            l.enabled = level >= 2;
        }
    }

    protected void OptimizaParticle(int level)
    {
        foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true))
        {
            if (level > 0)
            {
                p.Play();
            }
            else
            {
                p.Stop();
                p.Clear();
            }
        }
    }
}
