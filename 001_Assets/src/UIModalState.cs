/*
 * Keeps one general wait, set by ShowState, and one wait per command ID, set by WaitForNetMsg.
 * Each wait holds a show time and an end time. Every frame, Update drops waits whose end time has
 * passed and unregisters their handlers. The mask is shown while any remaining wait is past its
 * show time. A command's wait also ends early when OnNetMsg receives that command, and unscaled
 * real time keeps all of this independent of the game's time scale.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using UnityEngine;

/// <summary>
/// The modal wait state: its mask appears after a delay and blocks the screen until the state is
/// hidden, times out, or, when waiting for a reply, that reply arrives.
/// </summary>
public class UIModalState : MonoBehaviour
{
    private class Wait
    {
        public float ShowTime;
        public float EndTime;
    }

    public GameObject Mask;

    private Wait _state;
    private readonly Dictionary<ushort, Wait> _netWaits = new Dictionary<ushort, Wait>();

    void Awake()
    {
        Mask.SetActive(false);
    }

    void Update()
    {
        float now = Time.realtimeSinceStartup;
        if (_state != null && _state.EndTime <= now)
        {
            _state = null;
        }
        // The matching keys are copied to a list first, because CancelWaitForNetMsg removes
        // entries and the dictionary cannot change while it is enumerated.
        foreach (ushort cmdID in _netWaits.Where(w => w.Value.EndTime <= now).Select(w => w.Key).ToList())
        {
            CancelWaitForNetMsg(cmdID);
        }
        bool show = (_state != null && _state.ShowTime <= now) || _netWaits.Values.Any(w => w.ShowTime <= now);
        if (Mask.activeSelf != show)
        {
            Mask.SetActive(show);
        }
    }

    public void ShowState(float delay, float timeOut)
    {
        _state = NewWait(delay, timeOut);
    }

    public void WaitForNetMsg(ushort cmdID, float delay, float timeOut)
    {
        // The handler is registered only once per command; a repeated call just replaces the
        // times.
        if (!_netWaits.ContainsKey(cmdID))
        {
            GameOnlineManager.MainConnection.RegisterMsg(cmdID, OnNetMsg);
        }
        _netWaits[cmdID] = NewWait(delay, timeOut);
    }

    public void CancelWaitForNetMsg(ushort cmdID)
    {
        if (_netWaits.Remove(cmdID))
        {
            GameOnlineManager.MainConnection.UnregisterMsg(cmdID, OnNetMsg);
        }
    }

    public bool IsWaitForNetMsg(ushort cmdID)
    {
        float now = Time.realtimeSinceStartup;
        Wait wait;
        if (cmdID == 0)
        {
            // The result is true when nothing is pending: for ID 0 it is true when no command wait
            // is still running, otherwise when this command has no wait or its wait has expired.
            return !_netWaits.Values.Any(w => w.EndTime > now);
        }
        return !_netWaits.TryGetValue(cmdID, out wait) || wait.EndTime <= now;
    }

    public void HideState()
    {
        _state = null;
        foreach (ushort cmdID in _netWaits.Keys.ToList())
        {
            CancelWaitForNetMsg(cmdID);
        }
        Mask.SetActive(false);
    }

    private static Wait NewWait(float delay, float timeOut)
    {
        float now = Time.realtimeSinceStartup;
        // A timeout of zero or less never expires. For example, at time 100 with delay 0.5 and
        // timeout 10, the mask shows at 100.5 and the wait ends at 110.
        return new Wait { ShowTime = now + delay, EndTime = timeOut > 0f ? now + timeOut : float.MaxValue };
    }

    private void OnNetMsg(ref byte[] data, int msgLen)
    {
        ProtocolHead head = new ProtocolHead();
        head.Decode(ref data, 0, msgLen);
        // The received command's header is decoded only to learn which wait to end.
        CancelWaitForNetMsg((ushort)head.Cmd);
    }
}
