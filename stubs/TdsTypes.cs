// Stands in for SQL Server, which can't be had here: the TDS data types that the listener reads
// in RPC parameters and writes in result sets and output parameters.
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    // One parameter of an RPC request, its value decoded to a .NET value (null for NULL).
    class TdsParameter
    {
        internal static readonly DateTime Epoch = new DateTime(1900, 1, 1);

        public string Name;
        public bool Output;
        public Type Type;
        public int Scale;
        public object Value;

        public static TdsParameter Read(BinaryReader r)
        {
            var p = new TdsParameter { Name = new string(r.ReadChars(r.ReadByte())) };
            p.Output = (r.ReadByte() & 0x01) != 0;
            byte type = r.ReadByte();
            switch (type)
            {
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMN
                    r.ReadByte();
                    p.Type = type == 0x68 ? typeof(bool) : type == 0x6F ? typeof(DateTime) : type == 0x6D ? typeof(double) : typeof(int);
                    byte[] data = r.ReadBytes(r.ReadByte());
                    if (data.Length > 0)
                        p.Value = Fixed(type, data);
                    break;
                case 0x6A: // DECIMALN
                case 0x6C: // NUMERICN
                    r.ReadBytes(2);
                    p.Type = typeof(decimal);
                    p.Scale = r.ReadByte();
                    data = r.ReadBytes(r.ReadByte());
                    if (data.Length > 0)
                    {
                        decimal magnitude = (decimal)new BigInteger(data.AsSpan(1), true) / (decimal)BigInteger.Pow(10, p.Scale);
                        p.Value = data[0] == 1 ? magnitude : -magnitude;
                    }
                    break;
                case 0xE7: // NVARCHAR
                case 0xAF: // CHAR
                    p.Type = typeof(string);
                    ushort max = r.ReadUInt16();
                    r.ReadBytes(5);
                    data = max == 0xFFFF ? Plp(r) : Short(r);
                    if (data != null)
                        p.Value = (type == 0xE7 ? Encoding.Unicode : Encoding.Latin1).GetString(data);
                    break;
                case 0x23: // TEXT
                    p.Type = typeof(string);
                    r.ReadBytes(4 + 5);
                    int length = r.ReadInt32();
                    if (length >= 0)
                        p.Value = Encoding.Latin1.GetString(r.ReadBytes(length));
                    break;
                default:
                    throw new StandInException($"Parameter '{p.Name}' has TDS type 0x{type:X2}, which the stand-in does not read.");
            }
            return p;
        }

        static byte[] Short(BinaryReader r)
        {
            ushort length = r.ReadUInt16();
            return length == 0xFFFF ? null : r.ReadBytes(length);
        }

        // a value sent in chunks, for a (MAX) type
        static byte[] Plp(BinaryReader r)
        {
            if (r.ReadUInt64() == ulong.MaxValue)
                return null;
            var value = new MemoryStream();
            for (int chunk = r.ReadInt32(); chunk > 0; chunk = r.ReadInt32())
                value.Write(r.ReadBytes(chunk));
            return value.ToArray();
        }

        static object Fixed(byte type, byte[] data)
        {
            switch (type)
            {
                case 0x68:
                    return data[0] != 0;
                case 0x6D:
                    return BitConverter.ToDouble(data);
                case 0x6F:
                    // smalldatetime: days and minutes since 1900; datetime: days and 1/300 seconds
                    return data.Length == 4
                        ? Epoch.AddDays(BitConverter.ToUInt16(data)).AddMinutes(BitConverter.ToUInt16(data, 2))
                        : Epoch.AddDays(BitConverter.ToInt32(data)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(data, 4) * 10 / 3.0));
                default:
                    return data.Length == 2 ? BitConverter.ToInt16(data) : BitConverter.ToInt32(data);
            }
        }
    }

    // A column of a result set, or an output parameter, with the TDS type that fits its .NET type.
    class TdsColumn
    {
        // SQL_Latin1_General_CP1_CI_AS, also the default collation that the client encodes
        // Char and Text parameters with
        internal static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public readonly string Name;
        readonly Type type;
        readonly int scale;

        public TdsColumn(string name, Type type, int scale)
        {
            Name = name;
            this.type = type;
            this.scale = scale;
        }

        /// <summary>
        /// Every decimal column is described with precision 38. Every type without a Size (text,
        /// but also short, byte, float and others) goes as nvarchar(max), written from an
        /// invariant-culture string. SQL Server describes each column by its declared type and
        /// sends such numbers as numbers.
        /// </summary>
        public void WriteType(BinaryWriter w)
        {
            if (type == typeof(decimal))
                w.Write(new byte[] { 0x6A, 17, 38, (byte)scale });
            else if (Size > 0)
                w.Write(new byte[] { Token, Size });
            else
            {
                w.Write(new byte[] { 0xE7, 0xFF, 0xFF });
                w.Write(Collation);
            }
        }

        public void WriteValue(BinaryWriter w, object value)
        {
            if (value is DBNull)
                value = null;
            if (type == typeof(decimal))
            {
                if (value == null)
                {
                    w.Write((byte)0);
                    return;
                }
                decimal d = (decimal)value;
                byte[] magnitude = new byte[16];
                new BigInteger(decimal.Round(Math.Abs(d) * (decimal)BigInteger.Pow(10, scale))).TryWriteBytes(magnitude, out _, true);
                w.Write((byte)17);
                w.Write((byte)(d < 0 ? 0 : 1));
                w.Write(magnitude);
            }
            else if (Size > 0)
            {
                w.Write(value == null ? (byte)0 : Size);
                if (value == null)
                    return;
                if (type == typeof(bool))
                    w.Write((bool)value);
                else if (type == typeof(double))
                    w.Write((double)value);
                else if (type == typeof(DateTime))
                {
                    var time = (DateTime)value;
                    w.Write((time.Date - TdsParameter.Epoch).Days);
                    // Any DateTime goes as datetime in 1/300-second ticks, so finer times are
                    // rounded (10 ms gives 3 ticks), where SQL Server would send a datetime2 or
                    // date column in its own type.
                    w.Write((uint)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3));
                }
                else if (Size == 4)
                    w.Write(Convert.ToInt32(value));
                else
                    w.Write(Convert.ToInt64(value));
            }
            else if (value == null)
                w.Write(ulong.MaxValue);
            else
            {
                // nvarchar(max): the whole length, one chunk, the terminator
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                w.Write((ulong)text.Length);
                if (text.Length > 0)
                {
                    w.Write(text.Length);
                    w.Write(text);
                }
                w.Write(0);
            }
        }

        byte Token
        {
            get { return type == typeof(bool) ? (byte)0x68 : type == typeof(DateTime) ? (byte)0x6F : type == typeof(double) ? (byte)0x6D : (byte)0x26; }
        }

        // the fixed size of a number, bit or date-time; 0 for text
        byte Size
        {
            get
            {
                if (type == typeof(bool))
                    return 1;
                if (type == typeof(int))
                    return 4;
                if (type == typeof(long) || type == typeof(double) || type == typeof(DateTime))
                    return 8;
                return 0;
            }
        }
    }
}
