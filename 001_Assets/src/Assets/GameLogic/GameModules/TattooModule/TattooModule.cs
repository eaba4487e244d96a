/*
 * Tracks tattoos and caught souls for the master. TattooModule sends its requests through the
 * shared Send helper. In the handlers its constructor registers, it updates the catcher in use and
 * the SoulWorks slots from each successful answer, then raises ChangeEvent with the reason; failed
 * answers change nothing and raise nothing. TattooBagModule reads the tattoo bag container and
 * sends the wear, move and unlock requests, whose answers are not handled here. SoulWorks holds
 * the caught souls in fixed slots indexed by each soul's position.
 */
using System;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;

namespace Assets.GameLogic.GameModules.TattooModule
{
    /// <summary>
    /// Tattoos and souls: the tattoo bag, the souls caught and the summoner in use; sends the
    /// summon, drop, convert and hire requests and raises ChangeEvent on each answer.
    /// </summary>
    public class TattooModule
    {
        /// <summary>
        /// Open comes from the soul info answer; each other value comes from the answer of the same
        /// name.
        /// </summary>
        public enum ChangeReason
        {
            Open,
            CatchSoul,
            DropSoul,
            ConvertSouls,
            Hire
        }

        public delegate void Change(ChangeReason reason);

        public event Change ChangeEvent;

        /// <summary>
        /// Container id passed to PackObjManager for the tattoo bag.
        /// </summary>
        public const int TattooBagContainer = 3;
        public const int TattooWearContainer = 4;

        /// <summary>
        /// Soul catcher table, loaded in the constructor and read by GetCatcherData.
        /// </summary>
        private DataManager<SoulCatcherData> _catcherData = new DataManager<SoulCatcherData>();

        public static TattooModule Instance
        {
            get { return Module<TattooModule>.Instance; }
        }

        public TattooBagModule TattooBag { get; private set; }
        public SoulWorks SoulWorksInst { get; private set; }
        /// <summary>
        /// Soul from the last successful catch answer; it stays set after that soul is dropped or
        /// converted.
        /// </summary>
        public TattooObj RencentCatched { get; private set; }
        /// <summary>
        /// Catcher id from the latest info, catch or hire answer.
        /// </summary>
        public int CurrentCatcher { get; private set; }

        private TattooModule()
        {
            TattooBag = new TattooBagModule();
            SoulWorksInst = new SoulWorks();
            _catcherData.Load("Data/SoulCatcherData");
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_TATTOO_SOUL_INFO, OnSoulInfo);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_TATTOO_CATCH_SOUL, OnCatchSoul);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_TATTOO_DROP_SOUL, OnDropSoul);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_TATTOO_CONVERT_SOULS, OnConvertSouls);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_TATTOO_HIRE_CATCHER, OnHireCatcher);
        }

        public SoulCatcherData GetCatcherData(int id)
        {
            // The id is cast to short for the table lookup.
            return _catcherData.GetData((short)id) as SoulCatcherData;
        }

        /// <summary>
        /// Asks for one summon; false, with nothing sent, when every soul slot is taken.
        /// </summary>
        public bool DoCatchSoul()
        {
            if (SoulWorksInst.SoulCount >= SoulWorks.SoulCountMax)
            {
                return false;
            }
            Send(new CMD_TATTOO_CATCH_SOULCS(), CmdID.NTF_TATTOO_CATCH_SOUL);
            return true;
        }

        public void DoCatchSoulAll()
        {
            // The all flag is set to 1, and unlike DoCatchSoul, free slots are not checked before
            // sending.
            Send(new CMD_TATTOO_CATCH_SOULCS { m_bAll = 1 }, CmdID.NTF_TATTOO_CATCH_SOUL);
        }

        public void DoHireCatcher()
        {
            Send(new CMD_TATTOO_HIRE_CATCHERCS(), CmdID.NTF_TATTOO_HIRE_CATCHER);
        }

        public void DoConvertSouls()
        {
            Send(new CMD_TATTOO_CONVERT_SOULSCS(), CmdID.NTF_TATTOO_CONVERT_SOULS);
        }

        public void DoDropSoul(byte pos)
        {
            Send(new CMD_TATTOO_DROP_SOULCS { m_bPos = pos }, CmdID.NTF_TATTOO_DROP_SOUL);
        }

        public void DoConvertTattoo(byte pos)
        {
            Send(new CMD_TATTOO_CONVERTCS { m_bPos = pos }, CmdID.NTF_TATTOO_CONVERT);
        }

        public void DoMoveTattoo(byte from, byte to, uint roleID)
        {
            Send(new CMD_TATTOO_MOVECS { m_bSrcPos = from, m_bDstPos = to, m_dwRoleID = roleID }, CmdID.NTF_TATTOO_MOVE);
        }

        /// <summary>
        /// Shared with TattooBagModule: stamps the command id on the message and sends it on the
        /// main connection.
        /// </summary>
        internal static void Send(ProtocolHead msg, CmdID cmd)
        {
            msg.Cmd = (int)cmd;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnSoulInfo(ref byte[] data, int msgLen)
        {
            CMD_TATTOO_SOUL_INFOSC info = new CMD_TATTOO_SOUL_INFOSC();
            info.Decode(ref data, 0, msgLen);
            // The info answer is a full snapshot: the catcher is taken, the slots are emptied,
            // then each soul is placed at its own position.
            CurrentCatcher = info.m_bCatcher;
            SoulWorksInst.Clear();
            foreach (PackObj soul in info.m_astSoul)
            {
                // A pack object that isn't a TattooObj becomes null through the as-cast, and Set
                // ignores null.
                SoulWorksInst.Set(Module<PackObjManager>.Instance.CreatePackObj(soul) as TattooObj);
            }
            Fire(ChangeReason.Open);
        }

        private void OnCatchSoul(ref byte[] data, int msgLen)
        {
            CMD_TATTOO_CATCH_SOULSC res = new CMD_TATTOO_CATCH_SOULSC();
            res.Decode(ref data, 0, msgLen);
            // A failed catch changes nothing and raises no event.
            if (res.m_bResult != 0)
            {
                return;
            }
            CurrentCatcher = res.m_bCatcher;
            RencentCatched = Module<PackObjManager>.Instance.CreatePackObj(res.m_stSoul) as TattooObj;
            // The new soul also goes into its slot, so SoulCount grows by one unless that slot was
            // already filled.
            SoulWorksInst.Set(RencentCatched);
            Fire(ChangeReason.CatchSoul);
        }

        private void OnDropSoul(ref byte[] data, int msgLen)
        {
            CMD_TATTOO_DROP_SOULSC res = new CMD_TATTOO_DROP_SOULSC();
            res.Decode(ref data, 0, msgLen);
            if (res.m_bResult == 0)
            {
                // Empties only the slot the server names.
                SoulWorksInst.Remove(res.m_bPos);
                Fire(ChangeReason.DropSoul);
            }
        }

        private void OnConvertSouls(ref byte[] data, int msgLen)
        {
            CMD_TATTOO_CONVERT_SOULSSC res = new CMD_TATTOO_CONVERT_SOULSSC();
            res.Decode(ref data, 0, msgLen);
            if (res.m_bResult == 0)
            {
                // A successful convert empties all slots.
                SoulWorksInst.Clear();
                Fire(ChangeReason.ConvertSouls);
            }
        }

        private void OnHireCatcher(ref byte[] data, int msgLen)
        {
            CMD_TATTOO_HIRE_CATCHERSC res = new CMD_TATTOO_HIRE_CATCHERSC();
            res.Decode(ref data, 0, msgLen);
            if (res.m_bResult == 0)
            {
                CurrentCatcher = res.m_bCatcher;
                Fire(ChangeReason.Hire);
            }
        }

        private void Fire(ChangeReason reason)
        {
            if (ChangeEvent != null)
            {
                ChangeEvent(reason);
            }
        }
    }

    /// <summary>
    /// The master's tattoo bag and the requests that move tattoos in it and on and off roles.
    /// </summary>
    public class TattooBagModule
    {
        public PackObjContainer Container
        {
            // Looked up from PackObjManager on each read rather than kept.
            get { return Module<PackObjManager>.Instance.GetContainer(TattooModule.TattooBagContainer, 0, true); }
        }

        public bool IsBagFull()
        {
            // The bag counts as full when the container reports no empty cell.
            return Container.GetEmptyCount() == 0;
        }

        public void MoveItem(byte from, byte to)
        {
            TattooModule.Send(new CMD_TATTOO_MOVECS { m_bSrcPos = from, m_bDstPos = to }, CmdID.NTF_TATTOO_MOVE);
        }

        /// <summary>
        /// Wears the bag tattoo at bagPos in the role's slot wearPos; -1 lets the server pick the slot.
        /// </summary>
        public void TattooOn(int bagPos, int wearPos, uint roleID)
        {
            // The int positions are cast to byte, so -1 goes out as 255 under C#'s default
            // unchecked cast.
            TattooModule.Send(new CMD_TATTOO_WEARCS { m_bOn = 1, m_bBagPos = (byte)bagPos, m_bWearPos = (byte)wearPos, m_dwRoleID = roleID }, CmdID.NTF_TATTOO_WEAR);
        }

        /// <summary>
        /// Takes the tattoo in the role's slot wearPos off into bag slot bagPos; -1 lets the server pick.
        /// </summary>
        public void TattooOff(int bagPos, int wearPos, uint roleID)
        {
            TattooModule.Send(new CMD_TATTOO_WEARCS { m_bOn = 0, m_bBagPos = (byte)bagPos, m_bWearPos = (byte)wearPos, m_dwRoleID = roleID }, CmdID.NTF_TATTOO_WEAR);
        }

        public void UnlockCell(int pos)
        {
            TattooModule.Send(new CMD_TATTOO_UNLOCKCS { m_bPos = (byte)pos }, CmdID.NTF_TATTOO_UNLOCK);
        }
    }

    /// <summary>
    /// The souls caught and not yet taken, by slot.
    /// </summary>
    public class SoulWorks
    {
        /// <summary>
        /// The slot array is sized from this value when a SoulWorks is created; DoCatchSoul, Set
        /// and Remove compare against it.
        /// </summary>
        public static int SoulCountMax = 12;

        private TattooObj[] _souls = new TattooObj[SoulCountMax];

        public TattooObj this[int index]
        {
            // Null for an empty slot; an index outside 0 to 11 throws.
            get { return _souls[index]; }
        }

        public int SoulCount
        {
            get
            {
                // Counts filled slots wherever they are: souls in slots 0, 3 and 7 give 3.
                int count = 0;
                foreach (TattooObj soul in _souls)
                {
                    if (soul != null)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public void Set(TattooObj soul)
        {
            // A null soul, or one whose Pos is SoulCountMax or more, is ignored; an occupied slot
            // is overwritten.
            if (soul != null && soul.Pos < SoulCountMax)
            {
                _souls[soul.Pos] = soul;
            }
        }

        public void Remove(int pos)
        {
            // A position of SoulCountMax or more is ignored.
            if (pos < SoulCountMax)
            {
                _souls[pos] = null;
            }
        }

        public void Clear()
        {
            // Empties every slot and keeps the array.
            Array.Clear(_souls, 0, _souls.Length);
        }
    }
}
