// Stand-in for the Everyplay replay recorder: recording state kept in memory; Show and ShowSharingModal log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Everyplay
{
    static bool m_blnRecording;
    static bool m_blnPaused;
    static Dictionary<string, object> m_dicMetadata = new Dictionary<string, object>();

    /// <summary>
    /// The recorder is ready at once, so a handler that subscribes is told so straight away.
    /// </summary>
    public static event Action<bool> ReadyForRecording
    {
        add { value(true); }
        remove { }
    }

    public static bool IsRecordingSupported()
    {
        return true;
    }

    public static void StartRecording()
    {
        m_dicMetadata.Clear();
        m_blnRecording = true;
        m_blnPaused = false;
    }

    public static void StopRecording()
    {
        m_blnRecording = false;
        m_blnPaused = false;
    }

    public static void PauseRecording()
    {
        m_blnPaused = true;
    }

    public static void ResumeRecording()
    {
        m_blnPaused = false;
    }

    public static bool IsRecording()
    {
        return m_blnRecording;
    }

    public static bool IsPaused()
    {
        return m_blnPaused;
    }

    public static void SetMetadata(string strKey, object objValue)
    {
        m_dicMetadata[strKey] = objValue;
    }

    public static void Show()
    {
        Debug.Log("replays shown");
    }

    public static void ShowSharingModal()
    {
        Debug.Log("share the replay? " + string.Join(", ", m_dicMetadata.Select(objPair => objPair.Key + " " + objPair.Value)));
    }

    internal static void Reset()
    {
        StopRecording();
        m_dicMetadata.Clear();
    }
}
