/*
 * Holds four Inspector-editable float lists of camera settings; it has no logic, so other code
 * gives each index its meaning.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraData : MonoBehaviour
{
    [Header("values in array index from level 1 to 10")]
    public List<float> _cameraSizeRatioForWeaponActiveTimeLevel;

    [Header("values in array index from level 1 to 10")]
    public List<float> _cameraSizeForLevel10;

    [Header("values in array index from level 11 to 20")]
    public List<float> _cameraSizeForLevel20;

    /// <summary>
    /// Unlike the lists above, no header states which levels this list's indices cover.
    /// </summary>
    public List<float> _cameraResetDelayForUltimate;
}
