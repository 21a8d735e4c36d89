/*
 * Holds a version string constant and a static integer initialised to -1.
 */
using UnityEngine;

public class GameDefine
{
    public const string GameVersion = "1.0.0";
    public static int INVALID_ID = -1;
}
