/*
 * Mirrors every Unity log message and its stack trace as on-screen labels, keeping only a short
 * rolling list.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugOutput : MonoBehaviour
{
    List<string> output;

    void Awake()
    {
        output = new List<string>();
        Application.RegisterLogCallback(HandleLog);
    }

    void OnDestroy()
    {
        Application.RegisterLogCallback(null);
    }

    void OnGUI()
    {
        
        foreach(string s in output)
        {
            GUILayout.Label(s);
        }
        
        // Trimming happens after drawing and leaves at most 24 entries, which is 12 messages with
        // their traces.
        while (output.Count >= 25)
            output.RemoveAt(0);
    }


    void HandleLog(string logstring, string stacTrace, LogType type)
    {
        output.Add(logstring);
        output.Add(stacTrace);
    }
}
