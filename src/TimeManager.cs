/*
 * Gives the current UTC time as whole seconds since the Unix epoch.
 */
using System;
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static int GetUnixTime()
    {
        return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
    }
}
