/*
 * Holds only a GameObject reference and has no behaviour of its own.
 */
using UnityEngine;

public class ObjectUIFollower : MonoBehaviour
{
    public GameObject _objToFollow;
}
