/*
 * Weapon attack controller whose OnEnable override only runs the base OnEnable.
 */
using UnityEngine;

public class TargetWeaponAttackController : BasicWeaponAttackController
{
	#region MonoBehavior Functions
	public override void OnEnable () 
	{
		base.OnEnable();
	}
	#endregion
}
