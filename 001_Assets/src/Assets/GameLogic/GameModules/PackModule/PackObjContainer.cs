/*
 * Holds the slots of one pack container, identified by ContainerType and ObjectID, and raises
 * ContainerChangeEvent so listeners can refresh. Reset must run before the other members, since it
 * creates the slot array. Enlarge grows the array and keeps existing slots. _objectCount tracks
 * occupied slots; the two SetObject overloads keep it in step, and GetEmptyCount relies on it.
 * SetObjects builds objects from server data through PackObjManager, places each at its own Pos
 * and fires one event for the whole batch.
 */
using System;
using System.Collections.Generic;

namespace Assets.GameLogic.GameModules.PackModule
{
    public class PackObjContainer
    {
        public delegate void ContainerChangeEventHandler(); // 假如还有别的事件过来，则函数参数另定义
        public event ContainerChangeEventHandler ContainerChangeEvent;
        /// <summary>
        /// Null entries are empty slots; after Reset or Enlarge the length equals Capacity.
        /// </summary>
        PackObject[] _packObjs;

        public byte ContainerType { get; set; }

        public uint ObjectID { get; set; }

        public  int Capacity { get; set; }

        public int MaxSize { get; set; }

        /// <summary>
        /// Number of non-null slots, updated by Reset and the SetObject overloads.
        /// </summary>
        int _objectCount = 0;


        public PackObjContainer(byte type, uint objectID) 
        {
            ContainerType = type;
            ObjectID = objectID;
        }

        // 重置容器大小
        public void Reset( int capacity )
        {
            // Discards every object and resets the count, without firing the change event.
            Capacity = capacity;
            _packObjs = new PackObject[capacity];
            _objectCount = 0;
        }
        // 扩充容器大小
        public void Enlarge(int capacity)
        {
            // A capacity not larger than the current one is ignored. When the array grows, old
            // slots keep their indices and the new ones start empty.
            if (capacity > Capacity)
            {
                Capacity = capacity;
                PackObject[] newObjs = new PackObject[capacity];
                _packObjs.CopyTo(newObjs, 0);
                _packObjs = newObjs;

                FireChangeEvent();
            }
        }
        public int GetObjectCount()
        {
            return _objectCount;
        }
       
        // 获取相同item数目， 暂时只针对道具类，用于任务目标
        public int GetSameItemCount(short nID)
        {
            // Only ItemObj stacks are summed, by Count, so equipment with the same ID adds
            // nothing.
            int nCount = 0;
            if (_packObjs.Length <= 0)
            {
                return 0;
            }
            for( int nIndex = 0; nIndex < _packObjs.Length; nIndex ++ )
            {
                if (_packObjs[nIndex] != null && _packObjs[nIndex].Data.ID== nID && _packObjs[nIndex] is ItemObj)
                {
                    ItemObj item = _packObjs[nIndex] as ItemObj;
                    nCount += item.Count;
                }
            }
            return nCount;
        }
        // 获取相同对象数目, 用于任务目标
        public int GetSameObjectCount(PackObject objt)
        {
            // Counting follows the type of objt: an EquipObj adds 1 per matching slot, and an
            // ItemObj adds that slot's Count. For example, stacks of 3 and 4 give 7.
            int nCount = 0;
            if (_packObjs.Length <= 0)
            {
                return 0;
            }
            for (int nIndex = 0; nIndex < _packObjs.Length; nIndex++)
            {
                if (_packObjs[nIndex] != null && _packObjs[nIndex].Data.ID == objt.Data.ID)
                {
                    if (objt is EquipObj)
                    {
                        nCount += 1;
                    }
                    else if( objt is ItemObj )
                    {
                        ItemObj item = _packObjs[nIndex] as ItemObj;
                        nCount += item.Count;
                    }
                }
            }
            return nCount;
         }

        public PackObject GetObject(int pos)
        {
            // Out-of-range positions return null, the same as an empty slot.
            if (pos >= 0 && pos < Capacity)
            {
                return _packObjs[pos];
            }
            return null;
        }

        /// <summary>
        /// 设置对象，会把obj的position设到pos
        /// </summary>
        /// <param name="pos"></param>
        /// <param name="obj"></param>
        /// <param name="fireEvent">是否触发事件，多个设置的情况只触发一次</param>
        public void SetObject(int pos, PackObject obj, bool fireEvent)
        {
            // An occupied slot is decremented before being overwritten, and a non-null obj is
            // incremented and gets its Pos set to pos, so passing null clears a slot. An
            // out-of-range pos changes nothing, but the event still fires if requested.
            if (pos >= 0 && pos < Capacity)
            {
                if (_packObjs[pos] != null)
                {
                    _objectCount--; // 即将取代已有对象
                }

                _packObjs[pos] = obj;

                if (obj != null)
                {
                    _objectCount++;
                    obj.Pos = (byte)pos;
                }
            }
            if (fireEvent)
            {
                FireChangeEvent();
            }
        }
        /// <summary>
        /// 设置对象，会把POS设置到obj.Position
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="fireEvent">是否触发事件，多个设置的情况只触发一次</param>
        public void SetObject(PackObject obj, bool fireEvent)
        {
            // The object's own Pos chooses the slot. The count grows only when that slot was
            // empty, so replacing an object leaves it unchanged. A null obj places nothing.
            if (obj != null && obj.Pos >= 0 && obj.Pos < Capacity)
            {
                if (_packObjs[obj.Pos] == null)
                {
                    _objectCount++; // 原本是空的，现在增加对象	
                }
                _packObjs[obj.Pos] = obj;
            }
            if (fireEvent)
            {
                FireChangeEvent();
            }
        }
        public void FireChangeEvent()
        {
            if (ContainerChangeEvent != null)
            {
                ContainerChangeEvent();
            }
        }

        public PackObject[] Objects
        {
            get { return _packObjs; }
        }

        /// <summary>
        /// Reads only the first count entries of objs, and each object lands at the Pos that
        /// CreatePackObj gave it.
        /// </summary>
        public void SetObjects( CProto.PackObj[] objs, short count)
        {
           for (int nIndex = 0; nIndex < count; nIndex ++ )
            {
                 PackObject packObject = Assets.Core.Module<PackObjManager>.Instance.CreatePackObj(objs[nIndex]);
                SetObject(packObject, false);
            }
            FireChangeEvent();
        }

        /// <summary>
        /// Returns the first empty slot index, or -1 when every slot is taken.
        /// </summary>
        public int GetEmptyPos()
        {
            for (int i = 0; i < Capacity; ++i)
            {
                if (_packObjs[i] == null)
                {
                    return i;
                }
            }
            return -1;
        }

        public int GetEmptyCount()
        {
            // Free slots are Capacity minus the tracked count. For example, Capacity 40 with 33
            // objects gives 7. Slots written directly through Objects are not counted.
            return Capacity - _objectCount;
        }
    }
}
