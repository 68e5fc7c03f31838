using UnityEngine;

/// <summary>
/// The swinging bat that Player holds. Its GameObject carries the "Bat" tag that the ball looks for.
/// </summary>
public class Bat : MonoBehaviour
{
}
