/*
 * An empty MonoBehaviour with no fields or methods of its own.
 */
using UnityEngine;

public class GI_Menu : MonoBehaviour
{
}
