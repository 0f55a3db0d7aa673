/*
 * Start takes the system's parent and registers Run against it. Each UI tick, Run spawns the
 * particles that are due and then ages, moves and scales the live ones. Emit builds one particle.
 * The particle list and the fractional emission count carry over between ticks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Emits small UI images under the particle system's parent: each starts within the radius, moves
/// along the direction at its power, shrinks from start to end size and dies when its life ends.
/// Runs on KJTime until the parent goes away.
/// </summary>
public class KJEmitter
{
    class Particle
    {
        public GameObject gameObject;
        public Vector3 velocity;
        public float life, maxLife;
    }

    readonly KJUIParticleSystem system;
    readonly List<Particle> particles = new List<Particle>();
    KJEmitterData data = new KJEmitterData();
    Transform parent;
    float toEmit;

    public KJEmitter(KJUIParticleSystem system)
    {
        this.system = system;
    }

    public void SetEmitterData(KJEmitterData data)
    {
        this.data = data;
    }

    public void Start()
    {
        parent = system.parent;
        KJTime.Add(KJTime.TimeSpaceType.UI, Run, parent.gameObject);
    }

    void Run()
    {
        float dt = KJTime.GetTimeSpaceOf(KJTime.TimeSpaceType.UI).DeltaTime;
        // At rate 30 and dt 0.05, toEmit gains 1.5, so one particle spawns and 0.5 waits for the
        // next tick.
        for (toEmit += data.emissionRate * dt; toEmit >= 1f; toEmit--)
        {
            Emit();
        }
        // Goes backwards so that RemoveAt on a dead particle does not skip the next one.
        for (int i = particles.Count - 1; i >= 0; i--)
        {
            Particle p = particles[i];
            p.life -= dt;
            if (p.life <= 0f)
            {
                Object.Destroy(p.gameObject);
                particles.RemoveAt(i);
                continue;
            }
            Transform t = p.gameObject.transform;
            t.localPosition += p.velocity * dt;
            // At life/maxLife 1 the size is startSize, and at 0 it is endSize; halfway from 1 to 0
            // gives 0.5.
            t.localScale = Vector3.one * Mathf.Lerp(data.endSize, data.startSize, p.life / p.maxLife);
        }
    }

    void Emit()
    {
        GameObject go = new GameObject("Particle");
        go.AddComponent<Image>();
        go.transform.SetParent(parent, false);
        go.transform.localPosition = Random.insideUnitCircle * data.radius;
        go.transform.localScale = Vector3.one * data.startSize;
        // A positive spread adds a random angle in [-spread, spread] radians, while zero or
        // negative keeps the exact direction.
        float angle = data.direction + (data.spread > 0f ? Random.Range(-data.spread, data.spread) : 0f);
        float power = Random.Range(data.minPower, data.maxPower);
        Particle p = new Particle { gameObject = go, maxLife = Random.Range(data.minLife, data.maxLife) };
        p.life = p.maxLife;
        p.velocity = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * power;
        particles.Add(p);
    }
}
