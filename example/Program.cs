using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: loads the scenes Scenes builds and feeds the commands a player types, one a
/// line. Tests drive the game through the same functions.
/// </summary>
public static class Host
{
    static void Main()
    {
        Engine.KeepPrefsIn("PlayerPrefs.txt");
        Start();

        string strLine;

        while ((strLine = Console.ReadLine()) != null)
        {
            string[] arrWords = strLine.Trim().Split(' ', 2);

            switch (arrWords[0])
            {
                case "wait": Engine.Wait(float.Parse(arrWords[1], CultureInfo.InvariantCulture)); break;
                case "click": Click(arrWords[1]); break;
                case "tap": Engine.Tap(); break;
                case "left": Engine.Steer(-1); break;
                case "right": Engine.Steer(1); break;
                case "straight": Engine.Steer(0); break;
                case "back": Engine.Back(); break;
                case "show": Show().ForEach(Debug.Log); break;
                case "quit": return;
                case "": break;
                default: Debug.Log("commands: wait SECONDS, click NAME, tap, left, right, straight, back, show, quit"); break;
            }
        }
    }

    /// <summary>
    /// Loads scene 0.
    /// </summary>
    public static void Start()
    {
        Engine.Start(Scenes.BuildOrder);
    }

    /// <summary>
    /// Presses the visible button of that name.
    /// </summary>
    public static bool Click(string strName)
    {
        GameObject objButton = GameObject.Find(strName);

        if (!objButton || !objButton.GetComponent<Button>())
        {
            Debug.Log("no button " + strName);
            return false;
        }

        objButton.GetComponent<Button>().onClick();
        return true;
    }

    /// <summary>
    /// Each visible button and text, and the clip the music source is playing.
    /// </summary>
    public static List<string> Show()
    {
        List<string> lstLines = new List<string>();

        foreach (Button objButton in UnityEngine.Object.FindObjectsOfType<Button>())
        {
            lstLines.Add("[" + objButton.GetComponentInChildren<Text>().text + "]");
        }

        foreach (Text objText in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (!objText.transform.parent || !objText.transform.parent.GetComponent<Button>())
            {
                lstLines.Add(objText.name + ": " + objText.text);
            }
        }

        AudioSource objMusic = GameObject.Find("Audio")?.GetComponent<AudioSource>();
        lstLines.Add("music: " + (objMusic && objMusic.isPlaying ? objMusic.clip.name : "none"));
        return lstLines;
    }
}
