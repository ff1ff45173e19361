/*
 * Shows a UI marker at the screen edge while the root object is off screen or behind the camera,
 * and hides it while the object is visible. The name text is set from the shared nickname when
 * OnPlayerNetworkInstantiate is received.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffScreenIndicator : MonoBehaviour
{
    public SharedData _data;
    public PhotonView _view;
    public GameObject _root;
    public GameObject _ui;
    public RectTransform _uiTransform;
    public Vector2 _imageOffset = new Vector2(15, 15);
    public Text _nameText;
    Vector3 m_screenPoint;
    bool m_onScreen;
    Vector3 m_tempPos;

    void OnDisable()
    {
        // Hiding the marker here keeps it from staying on screen after this component stops
        // updating.
        _ui.SetActive(false);
    }
    void OnPlayerNetworkInstantiate()
    {
        _nameText.text = _data._nickname;
    }
    void LateUpdate()
    {
        if (_root == null)
        {
            return;
        }
        m_tempPos = _root.transform.position;
        m_screenPoint = Camera.main.WorldToScreenPoint(m_tempPos);
        // Points exactly on an edge, or behind the camera, count as off screen.
        m_onScreen = m_screenPoint.z > 0 && m_screenPoint.x > 0 && m_screenPoint.x < Screen.width && m_screenPoint.y > 0 && m_screenPoint.y < Screen.height;

        _ui.SetActive(!m_onScreen);

        if (!m_onScreen)
        {
            // Clamping to [0, size - 2*offset] and then adding the offset keeps the marker that
            // many pixels inside each edge. With width 800 and offset 15, x=-200 becomes 15 and
            // x=900 becomes 785.
            m_screenPoint.x = Mathf.Clamp(m_screenPoint.x, 0, Screen.width - _imageOffset.x * 2) + _imageOffset.x;
            m_screenPoint.y = Mathf.Clamp(m_screenPoint.y, 0, Screen.height - _imageOffset.y * 2) + _imageOffset.y;
            m_screenPoint.z = 0;

            _uiTransform.position = m_screenPoint;
        }
    }
}
