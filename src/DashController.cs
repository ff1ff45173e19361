/*
 * Dashes a rigidbody on the XZ plane as an instant velocity change: the 2D y becomes world z,
 * scaled by _force.
 */
using UnityEngine;

public class DashController : MonoBehaviour
{
    public Rigidbody _rigid;
    public float _force = 10f;

    public void DoDash(Vector2 dir)
    {
        _rigid.AddForce(new Vector3(dir.x, 0, dir.y) * _force, ForceMode.VelocityChange);
    }
}
