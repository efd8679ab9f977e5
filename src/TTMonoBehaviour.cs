using UnityEngine;

public class TTMonoBehaviour : MonoBehaviour
{
}
