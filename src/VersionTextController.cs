/*
 * Each time it is enabled, shows the application version followed by a space and _postDesc in the
 * _version label.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionTextController : MonoBehaviour 
{
	public Text _version;
	public string _postDesc;

	void OnEnable()
	{
		_version.text = Application.version + " " + _postDesc;
	}
}
