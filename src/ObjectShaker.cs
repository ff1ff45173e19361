/*
 * Shakes a transform's local position and rotation with Perlin noise for a set time. StartShaking
 * only sets the remaining duration. Update then captures the resting pose on the first shaking
 * frame, offsets from it or from the current pose each frame, and counts the time down. On the
 * first frame after the time runs out, it restores the captured pose.
 */
using UnityEngine;

public class ObjectShaker : MonoBehaviour
{
    public Transform _objTransform;
    public float _magnitude = 2f;
    public float _frequency = 10f;
    public bool _shouldShakePos = true;
    public bool _shouldShakeRot = true;
    public bool _shouldResetRot = true;
    public bool _shouldResetPos = true;
    public bool _shouldUseDefaultForPos = true;
    public bool _shouldUseDefaultForRot = true;
    public float _shakeDuration;
    Vector3 m_defaultRot;
    Vector3 m_defaultPos;

    /// <summary>
    /// Stays true while no shake is running; it gates both the single pose capture and the single
    /// restore.
    /// </summary>
    bool m_hasReset = true;
    float m_decreaseFactor = 1f;

    /// <summary>
    /// Calling again mid-shake only replaces the remaining time; the pose is not captured again,
    /// because m_hasReset is still false.
    /// </summary>
    public void StartShaking(float shakeTime = 0.5f)
    {
        _shakeDuration = shakeTime;
    }
    void OnEnable()
    {
        if (_objTransform == null)
        {
            _objTransform = GetComponent<Transform>();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (_shakeDuration > 0f)
        {
            if (m_hasReset)
            {
                UpdateDefaultPosRot();
                m_hasReset = false;
            }

            if (_shouldShakePos)
            {
                ApplyPosShake(PerlinShake());
            }
            if (_shouldShakeRot)
            {
                ApplyRotShake(PerlinShake());
            }
            _shakeDuration -= Time.deltaTime * m_decreaseFactor;
        }
        else
        {
            if (m_hasReset == false)
            {
                m_hasReset = true;
                if (_shouldResetPos)
                {
                    ResetPos();
                }
                if (_shouldResetRot)
                {
                    ResetRot();
                }
            }
            // Brings a duration that went below zero back to exactly 0.
            _shakeDuration = 0f;
        }
    }

    Vector2 PerlinShake()
    {
        Vector2 noise;

        // Time.time drives the noise, so the pattern follows global time rather than the moment
        // the shake started.
        float v = Time.time * _frequency;

        // PerlinNoise gives about 0..1, and clamping then subtracting 0.5 gives -0.5..0.5, which
        // is then scaled. With _magnitude 2 the offset is -1..1. x and y sample different axes, so
        // they vary independently.
        noise.x = Mathf.Clamp01(Mathf.PerlinNoise(v, 0)) - 0.5f;
        noise.y = Mathf.Clamp01(Mathf.PerlinNoise(0, v)) - 0.5f;

        noise *= _magnitude;

        return noise;
    }

    void ApplyPosShake(Vector2 noise)
    {
        Vector3 pos;
        if (_shouldUseDefaultForPos)
        {
            // Offsetting from the captured pose keeps the object around rest. When this flag is
            // false, each frame adds onto the already-shaken position, so offsets accumulate.
            pos = m_defaultPos;
        }
        else
        {
            pos = _objTransform.localPosition;
        }
        pos.x += noise.x;
        pos.y += noise.y;
        _objTransform.localPosition = pos;
    }

    void ApplyRotShake(Vector2 noise)
    {
        Vector3 rot;
        if (_shouldUseDefaultForRot)
        {
            rot = m_defaultRot;
        }
        else
        {
            rot = _objTransform.localRotation.eulerAngles;
        }
        // Noise is added in degrees to the Euler x and y angles, so a magnitude of 2 tilts by at
        // most 1 degree.
        rot.x += noise.x;
        rot.y += noise.y;
        _objTransform.localRotation = Quaternion.Euler(rot);
    }

    void ResetPos()
    {
        _objTransform.localPosition = m_defaultPos;
    }

    void ResetRot()
    {
        _objTransform.localRotation = Quaternion.Euler(m_defaultRot);
    }

    void UpdateDefaultPosRot()
    {
        m_defaultPos = _objTransform.localPosition;
        m_defaultRot = _objTransform.localRotation.eulerAngles;
    }
}
