using UnityEngine;

/// <summary>
/// The buff box of the other-role window (OtherRoleInfoUILogic.GetDaBufferBox); the code reads none of its members.
/// </summary>
public class DBBufferBox : MonoBehaviour
{
}
