/*
 * When Photon instantiates the object, reads its instantiation data: element 0 is the death EXP,
 * which replaces _deathEXP only when larger, and element 1 is the item type.
 */
using UnityEngine;

public class NetworkBuffInit : MonoBehaviour
{
    public PhotonView _view;
    public WeaponData _data;

    public void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        object[] data = _view.instantiationData;
        if (data == null)
        {
            //not able to get instantiation data
            return;
        }
        // At least two elements are required. For data {50, type}, a current _deathEXP of 20
        // becomes 50, while a current 80 stays 80.
        if (data.Length <= 1)
        {
            //no data
            return;
        }
        // int.Parse throws a FormatException if element 0 does not print as an integer.
        int exp = int.Parse(data[0].ToString());
        if (exp > _data._deathEXP)
        {
            _data._deathEXP = exp;
        }
        string itemType = data[1].ToString();
        _data._itemType = itemType;
    }
}
