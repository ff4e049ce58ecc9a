/*
 * Spawned particle effect that destroys its own GameObject once its particle system's main
 * duration has passed after being enabled.
 */
using UnityEngine;

public class AnimatedEffect : MonoBehaviour
{
    public ParticleSystem ParticleSystem;
    private Vector3 _scale;

    private void OnEnable()
    {
        var duration = ParticleSystem.main.duration;
        Destroy(gameObject, duration);

        _scale = ParticleSystem.transform.lossyScale;
    }

    public void SetScale(Vector3 scale)
    {
        _scale = scale;
    }
}
