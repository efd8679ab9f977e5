using UnityEngine;

/// <summary>
/// An effect animation a goods icon holds (GoodIcon.TeXiao); the code reads none of its members.
/// </summary>
public class CAnimation : MonoBehaviour
{
}
