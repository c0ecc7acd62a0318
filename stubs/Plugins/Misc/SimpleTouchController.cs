// Stand-in for the asset-store SimpleTouchController joystick (no touch screen here; no members are used).
using UnityEngine;

public class SimpleTouchController : MonoBehaviour
{
}
