/*
 * Defines eleven distinct integer codes, numbered 0 to 10, for error and notice kinds, plus one
 * shared static list of ints.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowConstans
{
    public const int INPUT_ERROR = 0;
    public const int CONNECT_ERROR = 1;
    public const int BIGLEVEL_ERROR = 2;
    public const int LEVEL_ERROR = 3;
    public const int POWER_ERROR = 4;
    public const int CHALLENGE_ERROR = 5;
    public const int CHALLENGETIME_ERROR = 6;
    public const int TODAYNOCHALLENGE = 7;
    public const int GOLD_ERROR = 8;
    public const int DIAMOND_ERROR = 9;
    public const int NO_OPEN = 10;

    /// <summary>
    /// Static and created once, so all code reaches this one list; nothing here limits its size or
    /// removes duplicates.
    /// </summary>
    public static List<int> windowList = new List<int>();
}
