using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh, as a new process would, and drives it as the example host does.
/// </summary>
static class Play
{
    static StringWriter m_objLog;

    public static string Log
    {
        get { return m_objLog.ToString(); }
    }

    public static CGameManager.CGameVariables Game
    {
        get { return CGameManager.Instance.Variables; }
    }

    public static GameObject Player
    {
        get { return GameObject.Find("Player"); }
    }

    /// <summary>
    /// Forgets everything, saves the given keys, and loads scene 0.
    /// </summary>
    public static void Start(params (string Key, int Value)[] arrSaves)
    {
        Engine.Reset();

        foreach ((string Key, int Value) objSave in arrSaves)
        {
            PlayerPrefs.SetInt(objSave.Key, objSave.Value);
        }

        NextStart();
        m_objLog = new StringWriter();
        Console.SetOut(m_objLog);
        Host.Start();
    }

    /// <summary>
    /// The game manager's start-up, as at the next start of the game.
    /// </summary>
    public static void NextStart()
    {
        typeof(CGameManager).GetMethod("GameInitialization", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(CGameManager.Instance, null);
    }

    public static void ToTitle(params (string Key, int Value)[] arrSaves)
    {
        Start(arrSaves);
        Engine.Wait(4.1f);
    }

    /// <summary>
    /// A run from the title, kept right of the obstacles.
    /// </summary>
    public static void ToLevel(params (string Key, int Value)[] arrSaves)
    {
        ToTitle(arrSaves);
        Host.Click("Play");
        Engine.Steer(1);
        Engine.Wait(0.05f);
    }

    /// <summary>
    /// Earns moonbeams as a moon does, once the billing service is up.
    /// </summary>
    public static void Reward(int intAmount)
    {
        GameObject.Find("UnibillService").GetComponent<BUnibill>().RewardMoonbeams(intAmount);
    }

    /// <summary>
    /// Moves a visible object to the player's position plus the offset.
    /// </summary>
    public static GameObject Place(string strName, float sngX, float sngY, float sngZ)
    {
        GameObject objObject = GameObject.Find(strName);
        objObject.transform.position = Player.transform.position + new Vector3(sngX, sngY, sngZ);
        return objObject;
    }

    public static bool Shown(string strName)
    {
        return GameObject.Find(strName);
    }
}
