using UnityEngine;

/// <summary>
/// Component of the chat window's common-phrase part (the "TongYongYuPart" object).
/// </summary>
public class TongYongYuPart : MonoBehaviour
{
}
