/*
 * On enable, records _obj's current position and eases it to _dest over _animationTime with
 * LeanTween's back-out curve, in world or local space depending on _isGlobal. On disable, it eases
 * back to the recorded position. Each enable records the position again, so the return target is
 * wherever the object was at that moment.
 */
using UnityEngine;

public class UIAnimationController : MonoBehaviour
{
	public GameObject _obj;
	public Vector3 _dest;

	public float _animationTime = 0.5f;
	public bool _isGlobal;

	private Vector3 m_originalDest;

	void OnEnable()
	{
		m_originalDest = _isGlobal ? _obj.transform.position : _obj.transform.localPosition;

		if (_isGlobal)
			LeanTween.move(_obj, _dest, _animationTime).setEaseOutBack();
		else
			LeanTween.moveLocal(_obj, _dest, _animationTime).setEaseOutBack();
	}

	void OnDisable()
	{
		if (_isGlobal)
			LeanTween.move(_obj, m_originalDest, _animationTime).setEaseOutBack();
		else
			LeanTween.moveLocal(_obj, m_originalDest, _animationTime).setEaseOutBack();
	}
}
