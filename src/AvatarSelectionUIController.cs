/*
 * Hides the menu object when the avatar selection button is pressed.
 */
using UnityEngine;

public class AvatarSelectionUIController : MonoBehaviour
{
    public GameObject _menu;

    public void OnAvatarSelectionButtonDown()
    {
        _menu.SetActive(false);
    }
}
