/*
 * Reports the Escape key at most once per 1.5 seconds of real time, so holding it gives one result
 * per gap, even while time is scaled.
 */
using System.Diagnostics;
using UnityEngine;
using Debug=UnityEngine.Debug;

public class EscapeButtonCheck
{
    private const float minEscapeGap = 1.5f; // Sec

    private static volatile float blockTillTime = 0;

    public static bool IsEscape()
    {
        if (IsBackButtonPressed() && Time.realtimeSinceStartup > blockTillTime)
        {
            blockTillTime = Time.realtimeSinceStartup + minEscapeGap;
            return true;
        }
        return false;
    }

    private static bool IsBackButtonPressed()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            return true;
        }
        return false;
    }
}
