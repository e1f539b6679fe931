/*
 * Declares the currency kinds: DNA as 0 and LVL as 1.
 */
using UnityEngine;

public class Currency : MonoBehaviour
{
    public enum eCurrency
    {
        DNA = 0,
        LVL
    }
}
