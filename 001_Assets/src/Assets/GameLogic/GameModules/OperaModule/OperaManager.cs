/*
 * Plays server-started dramas one at a time. Each drama ID is queued, and showDrama loads the
 * first one that has both a row and a script. It turns the script's lines into a queue of split
 * instructions and opens the drama's UI block. exeFirstInstruct then sends instructions to that
 * block by SendMessage until a line or prompt needs the player. skipDrama empties the queue. While
 * IsShowing is true, an arriving drama is only queued.
 */
using System;
using System.Collections.Generic;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.TeachingModule;
using CProto;
using UnityEngine;

namespace Assets.GameLogic.GameModules.OperaModule
{
    /// <summary>
    /// _none: nothing waits; _waitUpdate: a line waits for the player; _ended: a wait is over;
    /// _end: the drama has no more instructions.
    /// </summary>
    public enum ExeState
    {
        _none,
        _waitUpdate,
        _ended,
        _end,
    }

    /// <summary>
    /// Fields of an actor instruction, passed to the block's showAppearance.
    /// </summary>
    public class Actor
    {
        public bool left;
        public string name;
        public string figure;
        public string anim = "stand";
        public float orthographicSize = 1f;
        public short wingId;
    }

    /// <summary>
    /// A say instruction: which side speaks and the talk message id.
    /// </summary>
    public class Dialogue
    {
        public bool left;
        public short messageID;
    }

    /// <summary>
    /// A prompt instruction's sprite and fly-in target, with End as the default target.
    /// </summary>
    public class PromptTarget
    {
        public string spriteName;
        public IconFlyin.FlyTarget flyinTarget = IconFlyin.FlyTarget.End;
    }

    /// <summary>
    /// Plays dramas the server starts: each DramaData row names a script (Resources "Drama/name",
    /// one instruction a line, fields split by '|') and the UI block that shows it. Instructions:
    /// background|scene, actor|left or right|name|figure|anim|orthographicSize|wingId,
    /// say|left or right|talk message id, prompt|sprite|IconFlyin.FlyTarget|tutorial PromptType,
    /// close, open.
    /// </summary>
    public class OperaManager
    {
        private DataManager<DramaData> _dramaData = new DataManager<DramaData>();
        /// <summary>
        /// Drama IDs waiting to play, in arrival order.
        /// </summary>
        private Queue<short> _dramas = new Queue<short>();
        /// <summary>
        /// Instructions of the current drama, each split on '|' with the keyword first.
        /// </summary>
        private Queue<string[]> _instructions = new Queue<string[]>();
        /// <summary>
        /// UI block name of the current drama; until the first drama starts it is null, so
        /// exeFirstInstruct and skipDrama find no view.
        /// </summary>
        private string _stage;

        public string StageBackground { get; private set; }

        public bool IsShowing { get; set; }

        public ExeState InstrutState { get; private set; }

        public OperaManager()
        {
            _dramaData.Load("Data/DramaData");
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_DRAMA_PLAY, OnDramaPlay);
        }

        private void OnDramaPlay(ref byte[] data, int msgLen)
        {
            CMD_DRAMA_PLAYSC msg = new CMD_DRAMA_PLAYSC();
            msg.Decode(ref data, 0, msgLen);
            _dramas.Enqueue(msg.m_wDramaID);
            // While a drama is showing, the new one only waits in the queue.
            if (!IsShowing)
            {
                showDrama();
            }
        }

        public void showDrama()
        {
            while (_dramas.Count > 0)
            {
                // IDs without a row or a script are dequeued and skipped; the loop stops at the
                // first playable drama and leaves the rest queued.
                DramaData drama = _dramaData.GetData(_dramas.Dequeue()) as DramaData;
                TextAsset script = drama != null ? Resources.Load<TextAsset>("Drama/" + drama.drameName) : null;
                if (script == null)
                {
                    continue;
                }
                // Clearing drops whatever the previous drama left in the queue.
                _instructions.Clear();
                foreach (string line in script.text.Split('\n'))
                {
                    // Trim removes a trailing carriage return and spaces, so a blank line gives an
                    // empty keyword and is dropped below.
                    string[] parts = line.Trim().Split('|');
                    if (parts[0] == "background")
                    {
                        // A background line sets the scene while the script loads and is not
                        // queued.
                        StageBackground = parts[1];
                    }
                    else if (parts[0].Length > 0)
                    {
                        _instructions.Enqueue(parts);
                    }
                }
                _stage = drama.stageName;
                IsShowing = true;
                MainUI.Instance.ShowUIBlock(_stage, true);
                // Returns after starting one drama; if none was playable, IsShowing and the stage
                // stay as they were.
                return;
            }
        }

        /// <summary>
        /// Runs the instructions up to the next line or prompt, which waits for the player's tap.
        /// </summary>
        public ExeState exeFirstInstruct()
        {
            InstrutState = ExeState._none;
            UIBlock view = _stage != null ? MainUI.Instance.GetUIBlock(_stage) : null;
            // Actor, close and open run at once and the loop goes on; say and prompt return
            // _waitUpdate with the rest still queued, and unknown keywords are skipped. Example:
            // for actor, say, close, the first call sends showAppearance and showText, and the
            // next call sends closeScreen and then returns _end.
            while (_instructions.Count > 0 && view != null)
            {
                string[] ins = _instructions.Dequeue();
                switch (ins[0])
                {
                    case "actor":
                        view.SendMessage("showAppearance", new Actor
                        {
                            left = ins[1] == "left", name = ins[2], figure = ins[3], anim = ins[4],
                            orthographicSize = float.Parse(ins[5]), wingId = short.Parse(ins[6])
                        });
                        break;
                    case "say":
                        view.SendMessage("showText", new Dialogue { left = ins[1] == "left", messageID = short.Parse(ins[2]) });
                        return ExeState._waitUpdate;
                    case "prompt":
                        view.SendMessage("showPrompt", new PromptTarget
                        {
                            spriteName = ins[1], flyinTarget = (IconFlyin.FlyTarget)Enum.Parse(typeof(IconFlyin.FlyTarget), ins[2])
                        });
                        // The prompt's fourth field picks the tutorial prompt type by its enum
                        // name.
                        TeachingManager.Instance.Prompt = (PromptType)Enum.Parse(typeof(PromptType), ins[3]);
                        return ExeState._waitUpdate;
                    case "close":
                        view.SendMessage("closeScreen");
                        break;
                    case "open":
                        view.SendMessage("openScreen");
                        break;
                }
            }
            // Reached when no instructions are left or no view was found; clearing makes later
            // calls end at once.
            _instructions.Clear();
            return ExeState._end;
        }

        public void skipDrama()
        {
            // With the queue empty, the next exeFirstInstruct returns _end at once.
            _instructions.Clear();
            UIBlock view = _stage != null ? MainUI.Instance.GetUIBlock(_stage) : null;
            if (view != null && view.Opened)
            {
                // Only an opened block is sent doNextInstruction; a closed or missing one is left
                // alone.
                view.SendMessage("doNextInstruction");
            }
        }
    }
}
