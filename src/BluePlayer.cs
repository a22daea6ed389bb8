using UnityEngine;

/// <summary>
/// Marker only. Having this component makes a character the blue one.
/// </summary>
public class BluePlayer : MonoBehaviour
{
}
