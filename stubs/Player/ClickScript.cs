// Stand-in for the touch screen: plays a short script of clicks and typed text on the game's widgets, named by their
// names in the loaded window trees (a path of names, the last ones enough: "Login_Button", "LoginUI/Panel/MsgLable"),
// through the widgets' own handlers, as the UI camera sends a touch (OnPress, OnClick; OnSelect and the value of a
// UIInput). One command a line; '#' starts a comment:
//   wait N                  let N frames pass
//   waitfor PATH [N]        wait (up to N frames, 900 by default) for the widget to be shown
//   gone PATH [N]           wait (up to N frames) until no widget at PATH is shown, and log it
//   waitcmd NAME [N]        wait (up to N frames) until the game client has received the server command NAME
//   waitcmds NAME K [N]     wait (up to N frames) until it has received NAME K times in all (one player waiting for
//                           another's step that sends it a command it has had before)
//   click PATH              press, release and click the widget
//   type PATH TEXT          select the input, set its text (the rest of the line, maybe empty), deselect it
//   submit PATH             submit the input, as the Enter key does
//   show PATH               log the text the widget shows (its label; a rich text's html; a bar without one, its
//                           value)
//   open WINDOW             open the window (E_UIWindows_Type name) as the game's code does (TMUITool.UI), for a window
//                           whose entry the game cannot reach here (the mail hint, the friends' platform tab)
//   close WINDOW            close it so, for a full-screen window whose close is the shared top bar it does not get
//   rows PATH               log the rows a list (a grid or table) shows: a row's goods (a goods icon's), its labels' texts
//                           and its rich texts' html (a chat line's)
//   account NAME            the account the user signs in with on the platform's own sign-in (MSDK's, outside the
//                           game's windows), which the sign-in stand-in answers for
//   talk ID                 a touch on the NPC of that id on the leader's map, as the scene takes one
//                           (GScene.ExternalCallNpcDialog, as the task tracker calls it): near the leader its
//                           dialogue opens, else the leader runs to it first
//   touch NAME [N]          a touch on the role of that name that another player plays on the leader's map, once the
//                           map shows it (up to N frames), as the scene hands its touched sprite on
//                           (PlayZone.LeftButtonClickOnSprite)
//   pick PATH TEXT          click the shown widget at PATH that shows TEXT (its own or a child's label), of several rows
//                           that share a name (a pop-up menu's items, a list's rows); TEXT ending in * matches the
//                           texts that begin with the rest (a time that counts down); a name * in PATH is any name
//                           (the rows of a list that names them by their places)
//   pickin PATH TEXT        click the shown widget at LIST/ROW/.../WIDGET in the row that shows TEXT (a child's label)
//   choose ID TYPE          the shown goods icon of that goods id given the choice TYPE its goods tip's buttons send
//                           (the icon's DPSelectedItem: 5 the tip's put-in, 6 its take-back)
//   walkto X Y [N]          a tap on the area map's ground at the map point (X, Y) in centimetres, as its
//                           AreaNavigationUILogic.OnMapClick walks there (GScene.AutoFindRoad on the leader's map);
//                           done when the leader stands again (up to N frames), then logs where it stands
//   stands [N]              wait (up to N frames) until the leader stands (walks no path, as after a touch that walks
//                           it), then log where it stands
//   drag PATH DX DY [N]     a finger on the widget at PATH (the stick, JoystickLogic's Joystick): pressed where it
//                           shows, moved DX, DY screen pixels (y up), held there N frames (30 by default), lifted;
//                           logs where the leader stood as it was pressed and as it was lifted, and what it did
//   window TYPE [N]         wait (up to N frames) until the game's window of that type (E_UIWindows_Type name) is
//                           open and its first display done (its view loaded and shown), then log it; a step that
//                           fails if the game logged an exception since the last click (the one that opened it)
//   shell COMMAND           run the rest of the line with /bin/sh and wait until it ends (a run that stops and starts
//                           the servers' stand-in while the player is in the world); fails unless it exits with 0
//   mark NAME               log the life bar's style (Enemy: the enemy guild's mark) of the role of that name that
//                           another player plays on the leader's map
//   buffers                 log the leader's buffs (roleData.BufferDataList: id, type, seconds; a timed one's seconds
//                           left on the game's clock), which no window lists
//   bag                     log the open grids of the bag and the warehouse (roleData.BagNum, ExtGridNum), which no
//                           label shows
//   quit                    end the player
// A step that cannot be done ends the player with exit code 1.
using System;
using System.Collections.Generic;
using AldaRix.GameEngine.Network;
using UnityEngine;

public class ClickScript : MonoBehaviour
{
    private const int DefaultTimeout = 900;

    private static readonly Dictionary<int, int> s_Received = new Dictionary<int, int>();

    private static readonly ExceptionCount s_Exceptions = new ExceptionCount(Console.Error);

    private List<string> m_Lines;
    private int m_Line;
    private int m_Waited;
    private int m_ExceptionsAtClick;

    public static void Play(List<string> lines)
    {
        WatchCommands();
        Console.SetError(s_Exceptions);
        GameObject host = new GameObject("ClickScript");
        UnityEngine.Object.DontDestroyOnLoad(host);
        host.AddComponent<ClickScript>().m_Lines = lines;
    }

    /// <summary>
    /// Notes and logs each command the game's connections receive.
    /// </summary>
    private static void WatchCommands()
    {
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TCPGame).TypeHandle);
        ProcessServerCmdHandler game = TCPClient.ProcessServerCmd;
        TCPClient.ProcessServerCmd = (client, id, data, count) =>
        {
            lock (s_Received)
            {
                int times;
                s_Received.TryGetValue(id, out times);
                s_Received[id] = times + 1;
            }
            Console.WriteLine("[Player] received {0} ({1} bytes)", CommandName(id), count);
            return game(client, id, data, count);
        };
    }

    /// <summary>
    /// One step a frame, so that what a touch starts runs before the next.
    /// </summary>
    private void Update()
    {
        while (m_Line < m_Lines.Count)
        {
            string line = m_Lines[m_Line].Trim();
            int hash = line.IndexOf('#');
            if (hash >= 0)
            {
                line = line.Substring(0, hash).Trim();
            }
            if (line.Length == 0)
            {
                m_Line++;
                continue;
            }
            if (!Step(line))
            {
                m_Waited++;
                return;
            }
            Console.WriteLine("[ClickScript] {0}", line);
            m_Line++;
            m_Waited = 0;
            return;
        }
    }

    /// <summary>
    /// Does the line; false while it waits for a later frame.
    /// </summary>
    private bool Step(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        string command = words[0];
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (command)
        {
            case "wait":
                return m_Waited >= int.Parse(arg);
            case "waitfor":
                return Find(arg) != null || TimedOut(line, words);
            case "gone":
                if (Find(arg) != null)
                {
                    return TimedOut(line, words);
                }
                Console.WriteLine("[ClickScript] {0}: none shown", arg);
                return true;
            case "waitcmd":
            case "waitcmds":
                int id = CommandId(arg);
                if (id < 0)
                {
                    Fail(line, "no such command");
                }
                int wanted = command == "waitcmds" ? int.Parse(words[2]) : 1;
                lock (s_Received)
                {
                    int received;
                    if (s_Received.TryGetValue(id, out received) && received >= wanted)
                    {
                        return true;
                    }
                }
                return TimedOut(line, words, command == "waitcmds" ? 3 : 2);
            case "click":
                GameObject button = Shown(arg, line);
                m_ExceptionsAtClick = s_Exceptions.Count;
                UICamera.Notify(button, "OnPress", true);
                UICamera.Notify(button, "OnPress", false);
                UICamera.Notify(button, "OnClick", null);
                return true;
            case "pick":
            case "pickin":
                // pickin LIST/ROW/.../WIDGET TEXT: the label of TEXT is looked for in the row (the list's child), not the widget.
                string text = line.Substring(line.IndexOf(arg, command.Length, StringComparison.Ordinal) + arg.Length).Trim();
                string[] pickPath = arg.Split('/');
                GameObject picked = null;
                foreach (Transform t in Resources.FindObjectsOfTypeAll<Transform>())
                {
                    Transform labelled = t;
                    for (int up = 2; command == "pickin" && up < pickPath.Length && labelled != null; up++)
                    {
                        labelled = labelled.parent;
                    }
                    if (picked == null && t.gameObject.activeInHierarchy && Matches(t, pickPath) && Array.Exists(labelled.GetComponentsInChildren<UILabel>(), l => l.text == text || (text.EndsWith("*") && l.text.StartsWith(text.TrimEnd('*')))))
                    {
                        picked = t.gameObject;
                    }
                }
                if (picked == null)
                {
                    Fail(line, "no such widget shown");
                }
                m_ExceptionsAtClick = s_Exceptions.Count;
                UICamera.Notify(picked, "OnPress", true);
                UICamera.Notify(picked, "OnPress", false);
                UICamera.Notify(picked, "OnClick", null);
                return true;
            case "type":
                GameObject field = Shown(arg, line);
                UIInput input = field.GetComponent<UIInput>();
                if (input == null)
                {
                    Fail(line, "not a text input");
                }
                int start = line.IndexOf(arg, command.Length, StringComparison.Ordinal) + arg.Length;
                UICamera.Notify(field, "OnSelect", true);
                input.value = line.Substring(start).Trim();
                UICamera.Notify(field, "OnSelect", false);
                return true;
            case "submit":
                UIInput submitted = Shown(arg, line).GetComponent<UIInput>();
                if (submitted == null)
                {
                    Fail(line, "not a text input");
                }
                submitted.Submit();
                return true;
            case "show":
                GameObject shownWidget = Shown(arg, line);
                UILabel shown = shownWidget.GetComponentInChildren<UILabel>(true);
                UISlider bar = shownWidget.GetComponent<UISlider>();
                NGUIHTML rich = shownWidget.GetComponent<NGUIHTML>();
                UIToggle ticked = shownWidget.GetComponent<UIToggle>();
                Console.WriteLine("[ClickScript] {0} shows \"{1}\"{2}", arg, shown != null ? shown.text : rich != null ? rich.html : bar != null ? bar.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : string.Empty, ticked == null ? string.Empty : ticked.value ? ", on" : ", off");
                return true;
            case "rows":
                Transform list = Shown(arg, line).transform;
                List<string> rows = new List<string>();
                for (int i = 0; i < list.childCount; i++)
                {
                    string row = Row(list.GetChild(i));
                    if (row.Length > 0)
                    {
                        rows.Add(row);
                    }
                }
                Console.WriteLine("[ClickScript] {0} shows {1} rows", arg, rows.Count);
                foreach (string row in rows)
                {
                    Console.WriteLine("[ClickScript]   {0}", row);
                }
                return true;
            case "open":
            case "close":
                AldaRix.UIEngine.E_UIWindows_Type opened;
                if (!Enum.TryParse(arg, out opened))
                {
                    Fail(line, "no such window");
                }
                TMUITool.UI(opened, command == "open");
                return true;
            case "goods":
                GoodsIcon touched = null;
                foreach (GoodsIcon icon in Resources.FindObjectsOfTypeAll<GoodsIcon>())
                {
                    if (icon.gameObject.activeInHierarchy && icon.goodsData != null && icon.goodsData.GoodsID.ToString() == arg)
                    {
                        touched = icon;
                        break;
                    }
                }
                if (touched == null)
                {
                    Fail(line, "no such goods shown");
                }
                m_ExceptionsAtClick = s_Exceptions.Count;
                UICamera.Notify(touched.gameObject, "OnPress", true);
                UICamera.Notify(touched.gameObject, "OnPress", false);
                UICamera.Notify(touched.gameObject, "OnClick", null);
                return true;
            case "account":
                Msdk.WGPlatformUnity.openId = arg;
                return true;
            case "talk":
                AldaRix.GameEngine.Scene.GScene map = PlayZone.GetInstance().scene;
                if (map == null || map.Leader == null || AldaRix.GameEngine.Logic.ObjectsManager.FindSprite(int.Parse(arg) + 0x7F000000) == null)
                {
                    Fail(line, "no such NPC on the leader's map");
                }
                map.ExternalCallNpcDialog(int.Parse(arg));
                return true;
            case "touch":
                AldaRix.GameEngine.GameCore.GSprite role = null;
                foreach (Server.Data.RoleData other in AldaRix.GameEngine.Logic.Global.Data.OtherRoles.Values)
                {
                    if (other.RoleName == arg)
                    {
                        role = AldaRix.GameEngine.Logic.ObjectsManager.FindSprite(other.RoleID);
                    }
                }
                if (role == null || PlayZone.GetInstance().scene == null)
                {
                    return TimedOut(line, words);
                }
                m_ExceptionsAtClick = s_Exceptions.Count;
                PlayZone.GetInstance().LeftButtonClickOnSprite(PlayZone.GetInstance().scene, new AldaRix.GameEngine.Logic.SpriteNotifyEventArgs { RoleID = role.RoleID, SpriteType = role.SpriteType, ShowDlg = false, ExtensionID = role.ExtensionID });
                return true;
            case "choose":
                GoodsIcon chosen = null;
                foreach (GoodsIcon icon in Resources.FindObjectsOfTypeAll<GoodsIcon>())
                {
                    if (icon.gameObject.activeInHierarchy && icon.goodsData != null && icon.goodsData.GoodsID.ToString() == arg && icon.DPSelectedItem != null)
                    {
                        chosen = icon;
                        break;
                    }
                }
                if (chosen == null || words.Length < 3)
                {
                    Fail(line, "no such goods shown");
                }
                m_ExceptionsAtClick = s_Exceptions.Count;
                chosen.DPSelectedItem(chosen, new AldaRix.GameFramework.Logic.DPSelectedItemEventArgs { IDType = int.Parse(words[2]) });
                return true;
            case "walkto":
                AldaRix.GameEngine.Scene.GScene scene = PlayZone.GetInstance().scene;
                if (scene == null || scene.Leader == null)
                {
                    Fail(line, "no leader on a map");
                }
                if (m_Waited == 0)
                {
                    scene.CancelLockObject(false);
                    scene.AutoFindRoad(AldaRix.GameEngine.Logic.Global.Data.roleData.MapCode, new AldaRix.Drawing.Point(int.Parse(words[1]), int.Parse(words[2])));
                    return false;
                }
                return Stands(line, words, 3);
            case "stands":
                if (PlayZone.GetInstance().scene == null || PlayZone.GetInstance().scene.Leader == null)
                {
                    Fail(line, "no leader on a map");
                }
                return Stands(line, words, 1);
            case "drag":
                return Drag(line, words);
            case "window":
                AldaRix.UIEngine.E_UIWindows_Type type;
                if (!Enum.TryParse(arg, out type))
                {
                    Fail(line, "no such window type");
                }
                AldaRix.UIEngine.SelroRel window = AldaRix.GameEngine.GameUIFrameLogic.GetInstance().GetUIInstanceByType(type);
                if (window == null || !window.isOpen() || !window.isUILoadFinish)
                {
                    return TimedOut(line, words);
                }
                if (s_Exceptions.Count > m_ExceptionsAtClick)
                {
                    Fail(line, window.GetType().Name + " open, but its opening or first display threw (above)");
                }
                Console.WriteLine("[ClickScript] {0} ({1}) open, its first display done", arg, window.GetType().Name);
                return true;
            case "shell":
                System.Diagnostics.Process shell = System.Diagnostics.Process.Start("/bin/sh", new[] { "-c", line.Substring(command.Length).Trim() });
                shell.WaitForExit();
                if (shell.ExitCode != 0)
                {
                    Fail(line, "exit code " + shell.ExitCode);
                }
                return true;
            case "mark":
                foreach (Server.Data.RoleData other in AldaRix.GameEngine.Logic.Global.Data.OtherRoles.Values)
                {
                    AldaRix.GameEngine.GameCore.GSprite marked = AldaRix.GameEngine.Logic.ObjectsManager.FindSprite(other.RoleID);
                    if (other.RoleName == arg && marked != null)
                    {
                        Console.WriteLine("[ClickScript] role {0}: life bar {1}", arg, marked.BloodColor);
                        return true;
                    }
                }
                return TimedOut(line, words);
            case "buffers":
                foreach (Server.Data.BufferData buffer in AldaRix.GameEngine.Logic.Global.Data.roleData.BufferDataList ?? new List<Server.Data.BufferData>())
                {
                    long left = (buffer.StartTime + buffer.BufferSecs * 1000L - AldaRix.GameEngine.Logic.Global.GetCorrectLocalTime()) / 1000;
                    Console.WriteLine("[ClickScript] buffer {0}, type {1}, {2} s{3}", buffer.BufferID, buffer.BufferType, buffer.BufferSecs, buffer.BufferType == (int)E_BufferBuffType.E_BufferBuffType_TIMELIMIT ? ", " + left + " s left" : string.Empty);
                }
                return true;
            case "bag":
                Console.WriteLine("[ClickScript] the bag's open grids {0}, the warehouse's {1}", AldaRix.GameEngine.Logic.Global.Data.roleData.BagNum, AldaRix.GameEngine.Logic.Global.Data.roleData.MyPortableBagData.ExtGridNum);
                return true;
            case "quit":
                Application.Quit();
                return true;
            default:
                Fail(line, "no such command");
                return true;
        }
    }

    /// <summary>
    /// The id of a command named as the game names it (TCPGameServerCmds, TCPGameServerCmd, TCPLoginServerCmds), or
    /// given as a number; -1 for none.
    /// </summary>
    private static int CommandId(string name)
    {
        foreach (Type type in new[] { typeof(TCPGameServerCmds), typeof(TCPGameServerCmd), typeof(TCPLoginServerCmds) })
        {
            object value;
            if (Enum.TryParse(type, name, out value))
            {
                return Convert.ToInt32(value);
            }
        }
        int id;
        return int.TryParse(name, out id) ? id : -1;
    }

    /// <summary>
    /// The names the game gives the command id (a reply shares its request's id), or the id.
    /// </summary>
    private static string CommandName(int id)
    {
        List<string> names = new List<string>();
        foreach (Type type in new[] { typeof(TCPGameServerCmds), typeof(TCPGameServerCmd), typeof(TCPLoginServerCmds) })
        {
            foreach (string name in Enum.GetNames(type))
            {
                if (Convert.ToInt32(Enum.Parse(type, name)) == id)
                {
                    names.Add(name);
                }
            }
        }
        return names.Count > 0 ? string.Join("/", names) : id.ToString();
    }

    /// <summary>
    /// What a shown row of a list shows: the goods of its goods icon, the texts of its shown labels and the html of
    /// its rich texts; empty for a hidden or blank row.
    /// </summary>
    private static string Row(Transform row)
    {
        if (!row.gameObject.activeInHierarchy)
        {
            return string.Empty;
        }
        List<string> texts = new List<string>();
        GoodsIcon icon = row.GetComponent<GoodsIcon>();
        if (icon != null && icon.goodsData != null)
        {
            texts.Add(string.Format("goods {0} x{1}", icon.goodsData.GoodsID, icon.goodsData.GCount));
        }
        foreach (UILabel label in row.GetComponentsInChildren<UILabel>())
        {
            if (!string.IsNullOrEmpty(label.text))
            {
                texts.Add(label.text);
            }
        }
        foreach (NGUIHTML html in row.GetComponentsInChildren<NGUIHTML>())
        {
            if (!string.IsNullOrEmpty(html.html))
            {
                texts.Add(html.html);
            }
        }
        return string.Join(" | ", texts);
    }

    /// <summary>
    /// Once the leader walks no path, logs where it stands; false while it walks.
    /// </summary>
    private bool Stands(string line, string[] words, int limitAt)
    {
        AldaRix.GameEngine.Scene.GScene scene = PlayZone.GetInstance().scene;
        if (AldaRix.GameEngine.Logic.StoryBoard.ContainStoryBoard(scene.Leader.RoleID))
        {
            return TimedOut(line, words, limitAt);
        }
        AldaRix.Drawing.Point at = scene.Leader.Coordinate;
        Console.WriteLine("[ClickScript] the leader stands at ({0}, {1}), cell ({2}, {3})", at.X, at.Y, at.X / scene.CurrentMapData.GridSizeX, at.Y / scene.CurrentMapData.GridSizeY);
        return true;
    }

    /// <summary>
    /// A finger's drag on the widget: pressed where the UI camera shows it and moved on the first frame, lifted once
    /// held; false while it is held.
    /// </summary>
    private bool Drag(string line, string[] words)
    {
        AldaRix.GameEngine.Scene.GScene scene = PlayZone.GetInstance().scene;
        if (scene == null || scene.Leader == null || words.Length < 4)
        {
            Fail(line, "no leader on a map, or no move given");
        }
        GameObject widget = Shown(words[1], line);
        AldaRix.Drawing.Point at = scene.Leader.Coordinate;
        if (m_Waited == 0)
        {
            m_ExceptionsAtClick = s_Exceptions.Count;
            Vector3 pressed = UICamera.currentCamera.WorldToScreenPoint(widget.transform.position);
            Vector2 move = new Vector2(float.Parse(words[2]), float.Parse(words[3]));
            UICamera.lastTouchPosition = new Vector2(pressed.x, pressed.y);
            UICamera.currentTouch.pressed = widget;
            UICamera.Notify(widget, "OnPress", true);
            UICamera.lastTouchPosition += move;
            UICamera.Notify(widget, "OnDrag", move);
            Console.WriteLine("[ClickScript] pressed at ({0}, {1}) on the screen, moved ({2}, {3}): the leader at ({4}, {5})", pressed.x, pressed.y, move.x, move.y, at.X, at.Y);
            return false;
        }
        if (m_Waited < (words.Length > 4 ? int.Parse(words[4]) : 30))
        {
            return false;
        }
        UICamera.Notify(widget, "OnPress", false);
        UICamera.currentTouch.pressed = null;
        Console.WriteLine("[ClickScript] lifted: the leader at ({0}, {1}), {2}", at.X, at.Y, scene.Leader.Action);
        return true;
    }

    private bool TimedOut(string line, string[] words, int limitAt = 2)
    {
        int limit = words.Length > limitAt ? int.Parse(words[limitAt]) : DefaultTimeout;
        if (m_Waited >= limit)
        {
            Fail(line, "not done after " + limit + " frames");
        }
        return false;
    }

    private GameObject Shown(string path, string line)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            Fail(line, "no such widget shown");
        }
        return go;
    }

    private static void Fail(string line, string why)
    {
        Console.WriteLine("[ClickScript] {0}: {1}", line, why);
        Environment.Exit(1);
    }

    /// <summary>
    /// The shown widget whose names, up its parents, end with the path's names (a name that ends with spaces matched
    /// without them: a path cannot hold them).
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        foreach (Transform t in Resources.FindObjectsOfTypeAll<Transform>())
        {
            if (t.gameObject.activeInHierarchy && Matches(t, names))
            {
                return t.gameObject;
            }
        }
        return null;
    }

    private static bool Matches(Transform t, string[] names)
    {
        for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null || (names[i] != "*" && t.name.Replace("(Clone)", string.Empty).TrimEnd() != names[i]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// The error console, counting the exceptions the engine logs (Debug.LogException: "Exception: ...").
    /// </summary>
    private sealed class ExceptionCount : System.IO.TextWriter
    {
        private readonly System.IO.TextWriter m_Out;
        private int m_Count;

        public ExceptionCount(System.IO.TextWriter output)
        {
            m_Out = output;
        }

        public int Count
        {
            get { return System.Threading.Volatile.Read(ref m_Count); }
        }

        public override System.Text.Encoding Encoding
        {
            get { return m_Out.Encoding; }
        }

        public override void Write(char value)
        {
            m_Out.Write(value);
        }

        public override void WriteLine(string value)
        {
            if (value != null && value.StartsWith("Exception: ", StringComparison.Ordinal))
            {
                System.Threading.Interlocked.Increment(ref m_Count);
            }
            m_Out.WriteLine(value);
        }
    }
}
