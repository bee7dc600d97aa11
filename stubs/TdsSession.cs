// Stands in for SQL Server, which can't be had here: one client connection of the TDS
// listener, served by one MariaDB connection.
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn
{
    class TdsSession
    {
        const int PacketSize = 4096;

        readonly System.Net.Sockets.TcpClient client;
        readonly Stream stream;
        readonly MySqlConnection db;
        byte packetId;

        public TdsSession(System.Net.Sockets.TcpClient client, string mariaDb)
        {
            this.client = client;
            stream = client.GetStream();
            db = new MySqlConnection(mariaDb);
        }

        public void Run()
        {
            using (client)
            using (db)
            {
                try
                {
                    while (true)
                    {
                        byte[] message = ReadMessage(out byte type);
                        var w = new BinaryWriter(new MemoryStream(), Encoding.Unicode);
                        if (type == 0x12)
                            Prelogin(w);
                        else if (type == 0x10)
                        {
                            db.Open();
                            Login(w);
                        }
                        else if (type == 0x03)
                            Rpc(w, new BinaryReader(new MemoryStream(message), Encoding.Unicode));
                        else
                            // a batch of SQL text is not served; an attention is acknowledged
                            Done(w, 0xFD, (ushort)(type == 0x06 ? 0x20 : 0), 0, 0);
                        Send(((MemoryStream)w.BaseStream).ToArray());
                    }
                }
                catch (EndOfStreamException)
                {
                }
                catch (IOException)
                {
                }
            }
        }

        // reads packets up to the one that ends the message
        byte[] ReadMessage(out byte type)
        {
            var message = new MemoryStream();
            byte[] header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                byte[] payload = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(payload);
                message.Write(payload);
            } while ((header[1] & 0x01) == 0);
            type = header[0];
            return message.ToArray();
        }

        // sends a tabular response, split into packets
        void Send(byte[] data)
        {
            int offset = 0;
            do
            {
                int length = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + length == data.Length;
                // Every packet carries SPID 0, where SQL Server puts the session's own id.
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, ++packetId, 0 });
                stream.Write(data, offset, length);
                offset += length;
            } while (offset < data.Length);
            stream.Flush();
        }

        // version, no encryption, default instance, no MARS
        static void Prelogin(BinaryWriter w)
        {
            byte[] options = { 0x00, 6, 0x01, 1, 0x02, 1, 0x04, 1 };
            int offset = options.Length / 2 * 5 + 1;
            for (int i = 0; i < options.Length; i += 2)
            {
                w.Write(new byte[] { options[i], (byte)(offset >> 8), (byte)offset, 0, options[i + 1] });
                offset += options[i + 1];
            }
            w.Write((byte)0xFF);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0, 0, 0, 0x02, 0x00, 0x00 });
        }

        void Login(BinaryWriter w)
        {
            // The reply always names the database eshop, whatever database the login asked for,
            // and the login's name and password are never read; SQL Server would check them and
            // switch to the requested database.
            EnvChange(w, 1, "eshop");
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + TdsColumn.Collation.Length));
            w.Write((byte)7);
            w.Write((byte)TdsColumn.Collation.Length);
            w.Write(TdsColumn.Collation);
            w.Write((byte)0);
            EnvChange(w, 4, PacketSize.ToString());
            string name = "SQL Server stand-in";
            w.Write((byte)0xAD);
            w.Write((ushort)(10 + name.Length * 2));
            w.Write(new byte[] { 1, 0x74, 0x00, 0x00, 0x04 });
            BVarChar(w, name);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            Done(w, 0xFD, 0, 0, 0);
        }

        static void EnvChange(BinaryWriter w, byte type, string value)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(3 + value.Length * 2));
            w.Write(type);
            BVarChar(w, value);
            w.Write((byte)0);
        }

        static void BVarChar(BinaryWriter w, string value)
        {
            w.Write((byte)value.Length);
            w.Write(Encoding.Unicode.GetBytes(value));
        }

        static void Done(BinaryWriter w, byte token, ushort status, ushort command, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        // One RPC request: the procedure's name, then its parameters as the client sent them.
        void Rpc(BinaryWriter w, BinaryReader r)
        {
            r.ReadBytes(r.ReadInt32() - 4);
            string procedure = new string(r.ReadChars(r.ReadUInt16()));
            r.ReadUInt16();
            try
            {
                var sent = new List<TdsParameter>();
                while (r.BaseStream.Position < r.BaseStream.Length)
                    sent.Add(TdsParameter.Read(r));
                Call(w, procedure.Trim(), sent);
            }
            catch (Exception e) when (e is MySqlException || e is StandInException)
            {
                string text = e.Message;
                string server = "stand-in";
                w.Write((byte)0xAA);
                w.Write((ushort)(4 + 1 + 1 + 2 + text.Length * 2 + 1 + server.Length * 2 + 1 + procedure.Length * 2 + 4));
                w.Write(e is MySqlException m ? m.Number : 2812);
                w.Write((byte)1);
                w.Write((byte)16);
                w.Write((ushort)text.Length);
                w.Write(Encoding.Unicode.GetBytes(text));
                BVarChar(w, server);
                BVarChar(w, procedure);
                w.Write(1);
                Done(w, 0xFE, 0x02, 0xE0, 0);
            }
        }

        // Runs the procedure with the sent parameters matched to its own by name, without regard
        // to case or trailing spaces; one it has and the call didn't send is NULL.
        void Call(BinaryWriter w, string procedure, List<TdsParameter> sent)
        {
            var lookup = new MySqlCommand(
                "SELECT r.ROUTINE_NAME, p.PARAMETER_NAME, p.PARAMETER_MODE FROM information_schema.ROUTINES r " +
                "LEFT JOIN information_schema.PARAMETERS p ON p.SPECIFIC_SCHEMA = r.ROUTINE_SCHEMA " +
                "AND p.SPECIFIC_NAME = r.ROUTINE_NAME AND p.ROUTINE_TYPE = 'PROCEDURE' " +
                "WHERE r.ROUTINE_SCHEMA = DATABASE() AND r.ROUTINE_NAME = @name AND r.ROUTINE_TYPE = 'PROCEDURE' " +
                "ORDER BY p.ORDINAL_POSITION", db);
            lookup.Parameters.AddWithValue("@name", procedure);
            var call = new MySqlCommand { Connection = db };
            var arguments = new List<string>();
            var outputs = new List<(TdsParameter Parameter, string Variable)>();
            string routine = null;
            using (MySqlDataReader reader = lookup.ExecuteReader())
            {
                while (reader.Read())
                {
                    routine = reader.GetString(0);
                    if (reader.IsDBNull(1))
                        continue;
                    string name = reader.GetString(1);
                    // A sent parameter that the procedure lacks is dropped without an error, and a
                    // missing one becomes NULL. SQL Server raises an error in both cases, unless
                    // the missing parameter has a default.
                    TdsParameter match = sent.Find(p => string.Equals(p.Name.Trim().TrimStart('@'), name, StringComparison.OrdinalIgnoreCase));
                    string argument = "@a" + arguments.Count;
                    call.Parameters.AddWithValue(argument, match?.Value ?? DBNull.Value);
                    if (reader.GetString(2) == "IN")
                        arguments.Add(argument);
                    else
                    {
                        string variable = "@o" + arguments.Count;
                        call.CommandText += $"SET {variable} = {argument}; ";
                        arguments.Add(variable);
                        if (match != null && match.Output)
                            outputs.Add((match, variable));
                    }
                }
            }
            if (routine == null)
                throw new StandInException($"Could not find stored procedure '{procedure}'.");
            call.CommandText += $"CALL `{routine}`({string.Join(", ", arguments)});";
            if (outputs.Count > 0)
                call.CommandText += " SELECT " + string.Join(", ", outputs.Select(o => o.Variable)) + ";";

            var results = new List<(TdsColumn[] Columns, List<object[]> Rows)>();
            int affected;
            using (MySqlDataReader reader = call.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount == 0)
                        continue;
                    var columns = reader.GetColumnSchema().Select(c => new TdsColumn(c.ColumnName, c.DataType, c.NumericScale ?? 0)).ToArray();
                    var rows = new List<object[]>();
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                    results.Add((columns, rows));
                } while (reader.NextResult());
                affected = reader.RecordsAffected;
            }
            // the last result set holds the output parameters' values
            object[] outputValues = null;
            if (outputs.Count > 0)
            {
                outputValues = results[^1].Rows[0];
                results.RemoveAt(results.Count - 1);
            }

            foreach (var (columns, rows) in results)
            {
                w.Write((byte)0x81);
                w.Write((ushort)columns.Length);
                foreach (TdsColumn column in columns)
                {
                    w.Write(0);
                    w.Write((ushort)0x01);
                    column.WriteType(w);
                    BVarChar(w, column.Name);
                }
                foreach (object[] row in rows)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < columns.Length; i++)
                        columns[i].WriteValue(w, row[i]);
                }
                Done(w, 0xFF, 0x11, 0xC1, rows.Count);
            }
            // the count that ExecuteNonQuery returns: 0, not -1, when no row changed
            Done(w, 0xFF, 0x11, 0xC5, Math.Max(affected, 0));
            w.Write((byte)0x79);
            w.Write(0);
            for (int i = 0; i < outputs.Count; i++)
            {
                TdsParameter parameter = outputs[i].Parameter;
                var column = new TdsColumn(parameter.Name, parameter.Type, parameter.Scale);
                w.Write((byte)0xAC);
                w.Write((ushort)sent.IndexOf(parameter));
                BVarChar(w, parameter.Name);
                w.Write((byte)0x01);
                w.Write(0);
                w.Write((ushort)0);
                column.WriteType(w);
                column.WriteValue(w, outputValues[i] is DBNull ? null : Convert.ChangeType(outputValues[i], parameter.Type));
            }
            Done(w, 0xFE, 0, 0xE0, 0);
        }
    }

    class StandInException : Exception
    {
        public StandInException(string message) : base(message)
        {
        }
    }
}
