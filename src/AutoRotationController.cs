/*
 * Spins the object around _rotationAxis by _axisDegreeAdd every _animatedTime seconds, repeating
 * forever while enabled. Disabling cancels every LeanTween tween on this object.
 */
using UnityEngine;

public class AutoRotationController : MonoBehaviour
{
    public float _animatedTime = 5.0f;
    public Vector3 _rotationAxis = Vector3.forward;
    public float _axisDegreeAdd = 360;

    private void OnEnable()
    {
        StartRotation();
    }

    private void OnDisable()
    {
        CancelRotation();
    }

    public void StartRotation()
    {
        LeanTween.rotateAround(gameObject, _rotationAxis, _axisDegreeAdd, _animatedTime).setRepeat(-1);
    }

    public void CancelRotation()
    {
        LeanTween.cancel(gameObject);
    }
}
