/*
 * Swaps an avatar's renderer material for a career-specific one once the player's skill level
 * reaches 9. Enabling, skilling up and network instantiation (after one second) all run the same
 * coroutine, which looks up the player's career in _careers and uses the material at the same
 * index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AvatarSkinLevelController : MonoBehaviour 
{
    public Renderer					_renderer;
    public List<Material>			_materials;
    public List<Constants.CareerType> _careers;
    public PlayerData				_data;

    public void OnEnable()
    {
        OnSkillUp();
    }

    public void OnPlayerNetworkInstantiate()
    {
        StartCoroutine(OnSkillUpWithDelay(1));
    }

    public IEnumerator OnSkillUpWithDelay(float time)
    {
        yield return new WaitForSeconds(time);

        if (_materials.Count == 0)
        {
            yield break;
        }

        if (_data._currentSkillLevel >= 9) 
        {
            for (int i = 0; i < _careers.Count; ++i)
            {
                if (_careers[i] == _data._careerType)
                {
                    _renderer.material = _materials[i];
                }
            }
        }
    }

    public void OnSkillUp()
    {
        StartCoroutine(OnSkillUpWithDelay(0));
    }
}
