/*
 * Archer skill UI type that adds nothing to AvatarSkillUIController's behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArcherSkillUIController : AvatarSkillUIController
{
}
