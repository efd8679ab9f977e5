/*
 * Keeps per-device screen offset settings and notifies listeners when the screen orientation
 * changes. Init must run first, because it rebuilds the device table from the
 * NotchScreenAndroidModel system parameter and sets the flag that Update checks.
 * SpecialAndroidModel reads that table. Update is meant to be called repeatedly: it compares the
 * stored orientation with the current one and runs every registered action when they differ. One
 * lazily created instance is shared through Instance.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class NotchScreenSolution {

    public class ModelConfig {
        public int offsetVal;
    }

    private ScreenOrientation orientation;
    private List<Action> orientationChangeActionList = new List<Action>();
    private DictionaryView<string, ModelConfig> modelOffsetDic = new DictionaryView<string, ModelConfig>();

    private bool init;
    private static NotchScreenSolution instance;

    public static NotchScreenSolution Instance {
        get {
            if (instance == null) {
                instance = new NotchScreenSolution();
            }
            return instance;
        }
    }


    public void Init()
    {
        modelOffsetDic.Clear();
        string cfgVal = ConfigSystemParam.GetSystemParamByName("NotchScreenAndroidModel", true);
        if (!string.IsNullOrEmpty(cfgVal))
        {
            try
            {
                // The parameter is a '|'-separated list of name,offset pairs, so "A,30|B,40" maps
                // A to 30 and B to 40. A later duplicate name overwrites the earlier entry.
                var splitModelInfo = cfgVal.Split('|');
                foreach (var modelInfo in splitModelInfo)
                {
                    // An entry without a comma throws on param[1]. The catch logs the error, and
                    // the entries parsed before it stay in the table.
                    var param = modelInfo.Split(',');
                    modelOffsetDic[param[0]] = new ModelConfig
                    {
                        offsetVal = Global.SafeConvertToInt32(param[1])
                    };
                }
            }
            catch (Exception)
            {
                MUDebug.LogError("SystemParams.xml刘海机型适配信息错误： NotchScreenAndroidModel");
            }
        }
        // The flag is set even when the parameter is empty or malformed, so Update still tracks
        // orientation.
        init = true;
    }

    public ModelConfig SpecialAndroidModel(string deviceName)
    {
        if (string.IsNullOrEmpty(deviceName))
        {
            return null;
        }

        // Only landscape-left can return a match. Matching is by substring: the first stored key
        // in enumeration order that contains deviceName wins.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            using (var e = modelOffsetDic.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    var cur = e.Current;

                    if (cur.Key.Contains(deviceName))
                    {
                        return e.Current.Value;
                    }
                }
            }
        }

        return null;
    }

    public void Update()
    {
        if (!init)
        {
            return;
        }
        // On the first Update after Init, listeners fire if the current orientation differs from
        // the field's default value.
        if (this.orientation != Screen.orientation)
        {
            this.orientation = Screen.orientation;
            for (int i = 0; i < this.orientationChangeActionList.Count; i++)
            {
                this.orientationChangeActionList[i].Invoke();
            }
        }
    }

    public void SetOrientationListener(Action action)
    {
        // An action added twice runs twice per change, and Remove drops only one occurrence.
        this.orientationChangeActionList.Add(action);
    }

    public void RemoveOrientationListener(Action action)
    {
        this.orientationChangeActionList.Remove(action);
    }

    public void ClearListener()
    {
        orientationChangeActionList.Clear();
    }
}
