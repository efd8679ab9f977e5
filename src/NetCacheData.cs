/*
 * Holds one cached server response for a command id, with an expiry time set from the manager's
 * cache duration for that command. The manager calls Update every frame, and once the real-time
 * clock reaches the end time the entry is marked dead. Destroy then drops its reference to the
 * response.
 */
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;
using UnityEngine;

public class NetCacheData
{
    private int _cmdId;
    private MUSocketConnectEventArgs _MUSocketConnectEventArgs;
    private float _endTime;
    private bool _isDie;

    public NetCacheData(int _cmdId, MUSocketConnectEventArgs _MUSocketConnectEventArgs)
    {
        this._cmdId = _cmdId;
        this._MUSocketConnectEventArgs = _MUSocketConnectEventArgs;
        var time = NetCacheDataManager.Instance.GetCmdCacheTime(_cmdId);
        // The end time is absolute on Unity's real-time clock, which Time.timeScale does not
        // affect. Example: an entry created at 100.0 s with a 30 s duration gives 130.0 s.
        _endTime = Time.realtimeSinceStartup + time;
        _isDie = false;
    }

    public int CmdId
    {
        get { return _cmdId; }
        set { _cmdId = value; }
    }

    public MUSocketConnectEventArgs MUSocketConnectEventArgs
    {
        get { return _MUSocketConnectEventArgs; }
        set { _MUSocketConnectEventArgs = value; }
    }

    public bool IsDie
    {
        get { return _isDie; }
        set { _isDie = value; }
    }

    public void Update()
    {
        // Once dead, an entry stays dead, and later ticks do nothing.
        if (_isDie)
        {
            return;
        }

        if (Time.realtimeSinceStartup >= this._endTime)
        {
            _isDie = true;
        }
    }

    public void Destroy()
    {
        _MUSocketConnectEventArgs = null;
    }
}
