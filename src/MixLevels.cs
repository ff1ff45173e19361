/*
 * Passes the given values, unconverted, to the mixer's exposed sfxVol and musicVol parameters.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MixLevels : MonoBehaviour
{
    public AudioMixer masterMixer;

    public void SetSfxLvl (float sfxLvl)
    {
        masterMixer.SetFloat ("sfxVol", sfxLvl);
    }

    public void SetMusicLvl (float musicLvl)
    {
        masterMixer.SetFloat ("musicVol", musicLvl);
    }
}
