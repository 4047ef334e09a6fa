// Stand-in for the quote SDK's message model (Alnonex.H5.SDK): a message is a head and a body
// record of tag -> value items and tag -> groups of records. Items are typeless until read: a
// number reads back as any width, text and raw bytes convert through UTF-8, an item never set
// reads as 0, "" or no bytes. SetGroup returns the group already under that tag, else a new one.
using System;
using System.Collections.Generic;
using System.Text;

namespace Alnonex.H5.SDK
{
    public interface IHsItem
    {
        void SetString(string value);
        void SetInt32(uint value);
        void SetInt8(byte value);
        void SetRawData(byte[] value);
        string GetString();
        uint GetInt32();
        ulong GetInt64();
        byte GetInt8();
        double GetDouble();
        byte[] GetRawData();
    }

    public interface IRecord
    {
        IHsItem GetItem(int tag);
        IGroup GetGroup(int tag);
    }

    public interface IGroup
    {
        int RecordCount { get; }
        IRecord GetRecord(int index);
        IRecord AddRecord();
    }

    public interface IHsCommMessage : IDisposable
    {
        uint FunctionID { get; }
        uint PacketType { get; }
        IRecord GetHead();
        IRecord GetBody();
        IHsItem GetItem(int tag);
        IGroup GetGroup(int tag);
        IGroup SetGroup(int tag);
    }

    internal partial class HsItem : IHsItem
    {
        private object value;

        public void SetString(string value) { this.value = value; }
        public void SetInt32(uint value) { this.value = (long)value; }
        public void SetInt8(byte value) { this.value = (long)value; }
        public void SetRawData(byte[] value) { this.value = value; }
        /// <summary>Signed 64-bit value (server side: negative changes, times, totals).</summary>
        public void SetInt64(long value) { this.value = value; }
        public void SetDouble(double value) { this.value = value; }

        public string GetString()
        {
            var bytes = value as byte[];
            return bytes != null ? Encoding.UTF8.GetString(bytes) : Convert.ToString(value) ?? "";
        }

        public uint GetInt32() { return unchecked((uint)ToLong()); }
        public ulong GetInt64() { return unchecked((ulong)ToLong()); }
        public byte GetInt8() { return unchecked((byte)ToLong()); }
        public double GetDouble() { return value is double ? (double)value : ToLong(); }

        public byte[] GetRawData()
        {
            var s = value as string;
            return s != null ? Encoding.UTF8.GetBytes(s) : value as byte[] ?? new byte[0];
        }

        private long ToLong()
        {
            if (value is long) return (long)value;
            if (value is double) return (long)(double)value;
            long v;
            return long.TryParse(GetString(), out v) ? v : 0;
        }
    }

    internal partial class HsRecord : IRecord
    {
        private readonly Dictionary<int, HsItem> items = new Dictionary<int, HsItem>();
        private readonly Dictionary<int, HsGroup> groups = new Dictionary<int, HsGroup>();

        public IHsItem GetItem(int tag) { return Item(tag); }

        public HsItem Item(int tag)
        {
            lock (items)
            {
                HsItem item;
                if (!items.TryGetValue(tag, out item))
                {
                    items[tag] = item = new HsItem();
                }
                return item;
            }
        }

        public IGroup GetGroup(int tag)
        {
            lock (groups)
            {
                HsGroup group;
                return groups.TryGetValue(tag, out group) ? group : null;
            }
        }

        public HsGroup SetGroup(int tag)
        {
            lock (groups)
            {
                HsGroup group;
                if (!groups.TryGetValue(tag, out group))
                {
                    groups[tag] = group = new HsGroup();
                }
                return group;
            }
        }
    }

    internal partial class HsGroup : IGroup
    {
        private readonly List<HsRecord> records = new List<HsRecord>();

        public int RecordCount { get { return records.Count; } }
        public IRecord GetRecord(int index) { return records[index]; }
        IRecord IGroup.AddRecord() { return AddRecord(); }

        public HsRecord AddRecord()
        {
            var record = new HsRecord();
            records.Add(record);
            return record;
        }
    }

    internal partial class HsCommMessage : IHsCommMessage
    {
        private readonly HsRecord head = new HsRecord();
        private readonly HsRecord body = new HsRecord();

        public HsCommMessage(int businessId, int functionId, int packetType)
        {
            BusinessID = (uint)businessId;
            FunctionID = (uint)functionId;
            PacketType = (uint)packetType;
        }

        public uint BusinessID { get; private set; }
        public uint FunctionID { get; private set; }
        public uint PacketType { get; private set; }

        public IRecord GetHead() { return head; }
        public IRecord GetBody() { return body; }
        public HsRecord Head { get { return head; } }
        public HsRecord Body { get { return body; } }
        public IHsItem GetItem(int tag) { return body.GetItem(tag); }
        public IGroup GetGroup(int tag) { return body.GetGroup(tag); }
        public IGroup SetGroup(int tag) { return body.SetGroup(tag); }

        /// <summary>Nothing to free: the message lives in managed memory.</summary>
        public void Dispose()
        {
        }
    }
}
