/*
 * On start, fills the movement and energy tutorial labels with the strings held by the GameManager
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUIController : MonoBehaviour 
{
	public Text _moveText;
	public Text _energyText;

	void Start () 
	{
		_moveText.text = GameManager.instance._avatarMoveTutorialString;
		_energyText.text = GameManager.instance._energyGatherTutorialString;
	}
}
