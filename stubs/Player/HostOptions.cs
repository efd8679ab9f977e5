// Stand-in for the engine's player: the host's options before the frame count on its command line.
//   --proxy HOST:PORT      the HTTP proxy the engine's web requests go through (else the http_proxy variable)
//   --param KEY=VALUE      a start-up (root) parameter the host sets over the game's own, once InitRootParams has
//                          made them (so for those read after it: login, serverip, the ports)
//   --script FILE          a click script to play (ClickScript.cs)
//   --do "LINE; LINE"      click script lines given on the command line
using System;
using System.Collections.Generic;
using System.IO;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public static class HostOptions
{
    /// <summary>
    /// Takes the host's options, sets them up, and gives back the other arguments.
    /// </summary>
    public static string[] Take(string[] args)
    {
        List<string> rest = new List<string>();
        List<string> script = new List<string>();
        Dictionary<string, string> rootParams = new Dictionary<string, string>();
        for (int i = 0; i < args.Length; i++)
        {
            string value = i + 1 < args.Length ? args[i + 1] : string.Empty;
            switch (args[i])
            {
                case "--proxy":
                    WWW.proxy = value;
                    i++;
                    break;
                case "--param":
                    int eq = value.IndexOf('=');
                    if (eq <= 0)
                    {
                        throw new ArgumentException("--param takes KEY=VALUE");
                    }
                    rootParams[value.Substring(0, eq)] = value.Substring(eq + 1);
                    i++;
                    break;
                case "--script":
                    script.AddRange(File.ReadAllLines(value));
                    i++;
                    break;
                case "--do":
                    script.AddRange(value.Split(';'));
                    i++;
                    break;
                default:
                    rest.Add(args[i]);
                    break;
            }
        }
        if (rootParams.Count > 0)
        {
            GameObject host = new GameObject("HostParams");
            UnityEngine.Object.DontDestroyOnLoad(host);
            host.AddComponent<HostParams>().Params = rootParams;
        }
        if (script.Count > 0)
        {
            ClickScript.Play(script);
        }
        return rest.ToArray();
    }
}

/// <summary>
/// Sets the host's start-up parameters over each set of them that the game makes.
/// </summary>
public class HostParams : MonoBehaviour
{
    public Dictionary<string, string> Params;

    private Dictionary<string, string> m_Done;

    private void Update()
    {
        Dictionary<string, string> rootParams = Global.RootParams;
        if (rootParams == m_Done || !rootParams.ContainsKey("uid"))
        {
            return;
        }
        foreach (KeyValuePair<string, string> p in Params)
        {
            rootParams[p.Key] = p.Value;
            Console.WriteLine("[Player] start-up parameter {0} = {1}", p.Key, p.Value);
        }
        m_Done = rootParams;
    }
}
