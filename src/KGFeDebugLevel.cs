using System;
using UnityEngine;


/// <summary>
/// Enum for debug levels
/// </summary>
public enum KGFeDebugLevel
{
    /// <summary>
    /// Ordered from most to least verbose, so a level compares numerically against a threshold.
    /// </summary>
    eAll,
    eDebug,
    eInfo,
    eWarning,
    eError,
    eFatal,
    eOff
}
