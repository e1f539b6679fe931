/*
 * An empty MonoBehaviour; it holds no state and runs no code.
 */
using UnityEngine;

public class GI_UIElements : MonoBehaviour
{
}
