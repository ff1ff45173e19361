/*
 * Turns the character toward the cursor by casting a main-camera ray through the mouse onto a
 * horizontal plane through the position plus _turningOffset, then storing a look rotation toward
 * the hit point.
 */
using UnityEngine;

public class MouseTurningInputController : TurningInputBase
{
    public override void CheckTurning()
    {
        base.CheckTurning();

        Vector3 mousePosOnScreen = transform.position + _turningOffset;

        Plane playerPlane = new Plane(Vector3.up, mousePosOnScreen);
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        float hitDis = 0;
        // Raycast fails when the ray is parallel to the plane or points away from it; _rot then
        // keeps its previous value.
        if (playerPlane.Raycast(ray, out hitDis))
        {
            Vector3 targetPoint = ray.GetPoint(hitDis);
            Quaternion newRotation = Quaternion.LookRotation(targetPoint - mousePosOnScreen);
            _data._rot = newRotation;
        }
    }
}
