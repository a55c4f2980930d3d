/*
 * Declares the DriveType enum with three values: RWD, FWD and AWD.
 */
using UnityEngine;
using UnityEngine.UI;

public enum DriveType
{
    RWD,
    FWD,
    AWD
}
