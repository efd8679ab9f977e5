using UnityEngine;

/// <summary>
/// An outlined text block a map list row holds (MapListItem._NameText); the code reads none of its members.
/// </summary>
public class GTextBlockOutLine : MonoBehaviour
{
}
