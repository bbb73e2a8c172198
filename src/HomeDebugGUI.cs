/*
 * Empty MonoBehaviour; it has no fields or behaviour of its own.
 */
using DebugGUI;
using UnityEngine;

public class HomeDebugGUI : MonoBehaviour
{
}
