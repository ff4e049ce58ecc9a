/*
 * Animates UI elements with three timed effects: a random shake, a vertical bounce and a z-axis
 * sway. Each starter saves the target's resting position or rotation, and Update drives every
 * active effect each frame until the elapsed time reaches the duration, then restores it. All
 * effects share one duration, strength and timer, so any new start restarts the clock for effects
 * already running.
 */
using UnityEngine;

public class ShakeManager : MonoBehaviour
{
    private RectTransform _target;
    private RectTransform _targetJump;
    private RectTransform _targetSway;
    private float _duration;
    private float _strength;
    private float _timeElapsed;
    private Vector2 _originalPosition;
    private Vector2 _originalPositionJump;
    /// <summary>
    /// Sway keeps a rotation while Shake and Jump each keep a saved position.
    /// </summary>
    private Quaternion _originalRotation;
    private bool _shake;
    private bool _jump;
    private bool _sway;

    public void Shake(RectTransform target, float time = 1f, float strength = 3f)
    {
        _target = target;
        _originalPosition = _target.anchoredPosition;
        _duration = time;
        _strength = strength;
        _timeElapsed = 0f;
        _shake = true;
    }

    public void Jump(RectTransform target, float time = 1f, float strength = 3f)
    {
        _targetJump = target;
        _originalPositionJump = _targetJump.anchoredPosition;
        _duration = time;
        _strength = strength;
        _timeElapsed = 0f;
        _jump = true;
    }

    public void Sway(RectTransform target, float time = 1f, float strength = 3f)
    {
        _targetSway = target;
        _originalRotation = _targetSway.transform.rotation;
        _duration = time;
        _strength = strength;
        _timeElapsed = 0f;
        _sway = true;
    }

    private void RevertShake()
    {
        _target.anchoredPosition = _originalPosition;
        _shake = false;
        // Clearing the target along with the flag keeps Update off this element until Shake is
        // called again.
        _target = null;
    }

    private void RevertJump()
    {
        _targetJump.anchoredPosition = _originalPositionJump;
        _jump = false;
        _targetJump = null;
    }

    private void RevertSway()
    {
        _targetSway.transform.rotation = Quaternion.Slerp(transform.rotation, _originalRotation, Time.time);
        _sway = false;
        _targetSway = null;
    }

    private void Update()
    {
        if (_target != null && _shake)
        {
            if (_timeElapsed < _duration)
            {
                // Offsets are drawn fresh from the saved position each frame, so the element
                // jitters within ±strength of rest instead of drifting.
                float x = Random.Range(-_strength, _strength) + _originalPosition.x;
                float y = Random.Range(-_strength, _strength) + _originalPosition.y;

                _target.anchoredPosition = new Vector2(x, y);
            }
            else
            {
                RevertShake();
            }
        }

        if (_targetJump != null && _jump)
        {
            if (_timeElapsed < _duration)
            {
                // PingPong swings the offset from 0 up to strength and back; with strength 3 and
                // 0.45 s elapsed, 4.5 folds to 1.5.
                float y = Mathf.PingPong(_timeElapsed * 10, _strength) + _originalPositionJump.y;

                _targetJump.anchoredPosition = new Vector2(_originalPositionJump.x, y);
            }
            else
            {
                RevertJump();
            }
        }

        if (_targetSway != null && _sway)
        {
            if (_timeElapsed < _duration)
            {
                // Lerp clamps its factor to 0..1, so the step goes from -strength to +strength
                // over the first second, then stays there. Rotate adds each step, so the sway
                // accumulates.
                float z = Mathf.Lerp(-_strength, _strength, _timeElapsed);
                _targetSway.transform.Rotate(0, 0, z);
            }
            else
            {
                RevertSway();
            }
        }

        // The shared timer advances once a frame, however many effects run.
        _timeElapsed += Time.deltaTime;
    }
}
