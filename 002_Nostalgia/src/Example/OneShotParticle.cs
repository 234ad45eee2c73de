/*
 * Destroys its object once its particle system and the child systems have no live particles.
 */
using UnityEngine;

namespace Nostalgia.Example
{
  [AddComponentMenu("Nostalgia/Example/OneShotParticle")]
  [RequireComponent(typeof(ParticleSystem))]
  public class OneShotParticle
    : MonoBehaviour
  {
    ParticleSystem _ParticleSystem;

    void Awake()
    { _ParticleSystem = GetComponent<ParticleSystem>(); }

    void Update()
    {
      if (!_ParticleSystem.IsAlive(true))
        Destroy(gameObject);
    }
  }
}
