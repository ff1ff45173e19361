/*
 * Scales the root to the ratio for the player's level when the player is network-instantiated or
 * levels up. Nothing changes when the clamped index is the same as last time.
 */
using System.Collections.Generic;
using UnityEngine;

public class AvatarSizeLevelController : MonoBehaviour
{
    public GameObject _root;
    public List<float> _sizeRatioList;
    public PlayerData _data;
    private float m_lastSizeIndex = -1;

    public void OnPlayerNetworkInstantiate()
    {
        OnLevelUp();
    }

    public void OnLevelUp()
    {
        if (_sizeRatioList.Count == 0)
        {
            return;
        }
        
        UpdateSize();
    }

    private void UpdateSize()
    {
        // Levels past the end of the list use the last ratio; with three ratios, level 5 maps to
        // index 2.
        var index = Mathf.Clamp(_data._currentPlayerLevel, 0, _sizeRatioList.Count - 1);
        if (m_lastSizeIndex == index)
        {
            return;
        }
        m_lastSizeIndex = index;
        _root.transform.localScale = Vector3.one * _sizeRatioList[index];
    }
}
