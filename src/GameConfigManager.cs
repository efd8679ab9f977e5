/*
 * Coroutine that, when Global.NetVersionXML is unset, downloads version.xml from streaming assets,
 * decrypts and parses it, and caches the result. It then raises NextStep with StepType 0. A
 * download error or a null parse ends it without raising NextStep. Unity must run it as a
 * coroutine.
 */
using System.Collections;
using UnityEngine;
using Mellalia.Xml;
using System.Net.Security;
using AldaRix.GameEngine.Logic;
using AldaRix.GameFramework.Logic;

public class GameConfigManager
{
    public static AldaRix.GameFramework.Logic.NextStepEventHandler NextStep;

    public static IEnumerator InitVersionConfig()
    {
        if (AldaRix.GameEngine.Logic.Global.NetVersionXML == null)
        {
            XElement xml = null;
            WWW www = new WWW(AldaRix.GameEngine.Logic.PathUtils.GetWWWPath(AldaRix.GameEngine.Logic.PathUtils.SteamingAssetsPath_DontUseThis("version.xml")));
            // Suspends the coroutine until the download has finished.
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
                yield break;

            string content = AldaRix.GameEngine.Logic.Global.GetUTF8StringFromBytes(Program.DecryptSceneData(www.bytes));
            xml = XElement.Parse(content);

            if (xml == null)
                yield break;

            AldaRix.GameEngine.Logic.Global.NetVersionXML = xml;

            www.Dispose();
            www = null;
        }
        // Also reached directly when the XML was already cached, so the next step still runs.
        if (NextStep != null)
        {
            NextStep(null, new NextStepEventArgs() { StepType = 0 });
        }
    }
}
