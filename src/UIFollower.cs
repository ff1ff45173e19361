/*
 * Keeps a UI RectTransform over a world object: each LateUpdate it converts the object's viewport
 * position into canvas coordinates plus _uiPosition. The canvas is found by name when enabled.
 * Listed objects are scaled to zero there and restored to _defaultScale once following is running.
 * StartFollowing sets the target and starts processing, and disabling stops processing and clears
 * the target.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFollower : MonoBehaviour 
{
	// Properties
	public GameObject _objectToFollow;
	public Vector2 _uiPosition = new Vector2(0, 50f);	

	public string _canvasName = "HUDCanvas";

	// Canvas Size
	private Canvas m_canvas;
	private RectTransform m_canvasRect;

	// UI element should follow this
	public RectTransform _rectTransform;

	public bool _startProcessing;

	public Vector3 _defaultScale = new Vector3(1f, 1f, 1f);

	public List<GameObject> _objsToHide;

	#region Public Functions
	public void StartFollowing(GameObject obj)
	{
		if (obj == null)
			return;
		
		_objectToFollow = obj;
		_startProcessing = true;
	}
	#endregion Public Functions

	#region MonoBehavior Functions
	void OnEnable() 
	{
		if (m_canvas == null)
		{
			// Found by name, so a canvas called _canvasName must be active in the scene when this
			// first enables.
			m_canvas = GameObject.Find(_canvasName).GetComponent<Canvas>();
			if (m_canvasRect == null)
			{
				m_canvasRect = m_canvas.GetComponent<RectTransform>();
			}
		}

		for (int i = 0; i < _objsToHide.Count; ++i)
		{
			// Hidden until the first followed frame has placed the element, so it does not show at
			// its old position.
			_objsToHide[i].transform.localScale = Vector3.zero;
		}
	}

	void OnDisable()
	{
		_startProcessing = false;
		_objectToFollow = null;
	}

	void LateUpdate()
	{
		if (!_startProcessing)
			return;

		UpdatePosition();

		for (int i = 0; i < _objsToHide.Count; ++i)
		{
			// Reapplied on every processed frame, after the position update.
			_objsToHide[i].transform.localScale = _defaultScale;
		}
	}
	#endregion MonoBehavior Functions

	#region Helper Functions
	void UpdatePosition()
	{
		if (_rectTransform == null)
			return;

		if (_objectToFollow == null)
			return;

		// Viewport coordinates run from 0 to 1 across the screen for points in view of the main
		// camera.
		Vector2 anchorPos = Camera.main.WorldToViewportPoint(_objectToFollow.transform.position);

		// Shifts the viewport point into an offset from the canvas center, e.g. x 0.75 on an
		// 800-wide canvas gives 600 - 400 = 200.
		float width = anchorPos.x * m_canvasRect.sizeDelta.x - m_canvasRect.sizeDelta.x * 0.5f;
		float height = anchorPos.y * m_canvasRect.sizeDelta.y - m_canvasRect.sizeDelta.y * 0.5f;

		Vector2 uiAnchorPos = new Vector2(width + _uiPosition.x,
			height + _uiPosition.y);

		_rectTransform.anchoredPosition = uiAnchorPos;
	}
	#endregion Helper Functions
}
