using UnityEngine;

/// <summary>
/// The type of the run page's unused joystick field.
/// </summary>
public class ScrollCircle : MonoBehaviour
{
}
