/*
 * Declares an empty component that has no fields and no methods of its own.
 */
using UnityEngine;

public class DebugMenu : MonoBehaviour
{
}
