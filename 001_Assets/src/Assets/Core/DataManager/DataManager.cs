/*
 * Loads a binary table from a Resources text asset into a dictionary keyed by each record's Key().
 * Load reads records one after another through a TableStream until the bytes run out or a read
 * comes up short; GetData and GetKeyList then look the records up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Assets.Core.DataManager
{
    /// <summary>
    /// A data table loaded from Resources: records back to back, each read by T.Decode and kept by T.Key().
    /// </summary>
    public class DataManager<T> where T : DataBase, new()
    {
        private Dictionary<Int16, T> _data = new Dictionary<Int16, T>();

        public Dictionary<Int16, T> Data
        {
            get
            {
                return _data;
            }
        }

        public void Load(string path)
        {
            // Cleared first, so a reload or a missing asset leaves no records from an earlier
            // load.
            _data.Clear();
            TextAsset asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                return;
            }
            using (TableStream s = new TableStream(asset.bytes))
            {
                while (s.Position < s.Length)
                {
                    T row = new T();
                    row.Decode(s);
                    // A short read means the last record was cut off, so it is dropped rather than
                    // stored half filled, and loading stops.
                    if (s.RanShort)
                    {
                        break;
                    }
                    // The indexer is used instead of Add, so a duplicate key replaces the earlier
                    // record instead of throwing.
                    _data[row.Key()] = row;
                }
            }
        }

        public DataBase GetData(Int16 key)
        {
            T row;
            if (_data.TryGetValue(key, out row))
            {
                return row;
            }
            // A missing key gives null.
            return null;
        }

        public void GetKeyList(ref List<object> keyList)
        {
            // The caller's list is replaced, not appended to; the keys go in as boxed Int16
            // values.
            keyList = new List<object>();
            foreach (Int16 key in _data.Keys)
            {
                keyList.Add(key);
            }
        }

        private class TableStream : MemoryStream
        {
            public bool RanShort;

            public TableStream(byte[] bytes) : base(bytes, false)
            {
            }

            /// <summary>
            /// Flags any Read that returns fewer bytes than requested; once raised, the flag stays
            /// set.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count)
            {
                int read = base.Read(buffer, offset, count);
                if (read < count)
                {
                    RanShort = true;
                }
                return read;
            }
        }
    }
}
