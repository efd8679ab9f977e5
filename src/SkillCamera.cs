using UnityEngine;

/// <summary>
/// The camera of the skill window.
/// </summary>
public class SkillCamera : Camera
{
}
