/*
 * Writes timestamped lines to a per-day log file under the persistent data path, but only when a
 * marker file named debug exists there. A lazily created singleton checks the marker and opens the
 * file in append mode on first use. OutLog substitutes the arguments into the message and writes
 * it, flushing each line at once. Destroy closes both streams and clears the singleton, so a later
 * call checks the marker again and reopens the file.
 */
using System;
using System.Text;
using System.IO;
using Server.Tools;
using UnityEngine;


public class DebugOutLogFile
{
    private static DebugOutLogFile _instance;
    private FileStream fis;
    private StreamWriter sw;
    private bool isEnable;
    static bool _isRunFileExists = false;
    static bool _DebugFileIsExis = false;
    private DebugOutLogFile()
    {
        String debugFileName="debug";
        // The marker is checked once per instance, so adding or deleting it later has no effect
        // until destroy clears the instance.
        this.isEnable = File.Exists(string.Format("{0}/{1}", Application.persistentDataPath, debugFileName));
        if (this.isEnable)
        {
            // One file per calendar day; a run that crosses midnight keeps writing to the file
            // named for the day it opened.
            String logFileName = string.Format("{0}/{1}", Application.persistentDataPath, string.Format("log/{0}.txt", AS3Ext.toString(DateTime.Now, "yyyy_MM_dd")));
            FileInfo fileInfo = new FileInfo(logFileName);
            String dir = fileInfo.DirectoryName;
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            // Append mode keeps the earlier lines of the same day.
            fis = new FileStream(logFileName, FileMode.Append);
            sw = new StreamWriter(fis, Encoding.UTF8);
        }
    }

    static DebugOutLogFile Instance
    {
        get
        {
            if (_instance == null) _instance = new DebugOutLogFile();
            return _instance;
        }

    }

    public void writeLog(string message)
    {
        // The writer is null when logging is off or after destroy.
        if (sw == null) return;
        String timep = string.Format(DateTime.Now.ToString("[yyyy-MM-dd HH:mm:ss:fff] "));
        StringBuilder s = new StringBuilder();
        s.Append(timep); s.Append(message);
        String outMsg = s.ToString();
        s = null;
        sw.WriteLine(outMsg);
        // Flushing after each line keeps the file complete even if the app stops without calling
        // Destroy.
        sw.Flush();
    }

    public void destroy()
    {

        if (sw != null)
        {
            sw.Flush();
            sw.Close();
            sw = null;
        }
        if (fis != null)
        {
            fis.Close();
            fis = null;
        }
        _instance = null;

    }

    public static void OutLog(string message, params object[] args)
    {

        DebugOutLogFile inst = Instance;
        if (!inst.isEnable) return;
        string outMsg = StringUtil.substitute(message, args);
        inst.writeLog(outMsg);
        
    }

    public static void Destroy()
    {
        Instance.destroy();
    }


    public static bool IsEnable
    {
        get { return Instance.isEnable; }
    }


    public static string ReadDebugFileText()
    {

        if (!DebugOutLogFile.IsEnable)
            return null;

        string debugFileName = "debug";
        string readMsg =string.Format("{0}/{1}", Application.persistentDataPath, debugFileName);
        
        return File.ReadAllText(readMsg);
    }
    /// <summary>
    /// Cached apart from isEnable: the marker is checked only on the first read, and Destroy never
    /// resets this flag.
    /// </summary>
    public static bool DebugFileIsExis
    {
        get
        {
            if (!_isRunFileExists)
            {
                _isRunFileExists = true;
                String debugFileName = "debug";
                _DebugFileIsExis = File.Exists(string.Format("{0}/{1}", Application.persistentDataPath, debugFileName));

            }
            return _DebugFileIsExis;
        }
    }
}
