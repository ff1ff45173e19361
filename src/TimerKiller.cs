/*
 * Despawns a pooled projectile ActiveTime seconds after each enable, first spawning an optional
 * pooled explosion at its position. The explosion copies the projectile's team, owner and
 * controllers. Disabling cancels the pending call, so it cannot fire after the object returns to
 * the pool.
 */
using UnityEngine;
using Lean;

public class TimerKiller : MonoBehaviour
{
	private string m_invokeName = "KillMe";

	public GameObject _explosion;

	public WeaponData _data;

	#region MonoBehavior Functions
	void OnEnable()
	{
		Invoke(m_invokeName, _data.ActiveTime);
	}

	void OnDisable()
	{
		CancelInvoke(m_invokeName);
	}

	void KillMe()
	{
		if (_explosion)
		{
			GameObject obj = LeanPool.Spawn(_explosion, transform.position, Constants.kQuaternionIdentity);

			SharedData data = obj.GetComponentInChildren<SharedData>();

			// The explosion takes this projectile's owner, team and controllers when it has SharedData.
			// Without SharedData it still spawns.
			if (data)
			{
				data._team = _data._team;
				data._ownerNetworkID = _data._ownerNetworkID;
				data._expController = _data._expController;
				data._scoreController = _data._scoreController;
			}
		}

		DoDespawn();
	}
		
	#endregion MonoBehavior Functions

	#region Callback Functions
	public virtual void DoDespawn()
	{
		// Returns the root object from the data to the pool, not just this component's object.
		LeanPool.Despawn(_data._root);
	}

	#endregion Callback Functions
}
