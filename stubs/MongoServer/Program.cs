// Stand-in for a MongoDB server, for MongoDB1's jobs only; it is not MongoDB.
// It speaks MongoDB's wire protocol (OP_QUERY handshake, OP_MSG commands) on this machine,
// keeps its databases in memory and answers only the commands that MongoDB.Driver sends
// for the program: hello/isMaster, listDatabases, listCollections, insert, find with an
// empty filter, delete, drop and dropDatabase. Any other command is printed and refused.
// Start: mono MongoServer.exe [port]   (port 27017 when none is given)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoServer
{
    public static class Server
    {
        const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;

        // database name -> collection name -> documents in insertion order
        static readonly SortedDictionary<string, SortedDictionary<string, List<BsonDocument>>> Databases =
            new SortedDictionary<string, SortedDictionary<string, List<BsonDocument>>>();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 27017;
            Start(port);
            Console.WriteLine("MongoDB stand-in listening on localhost:" + port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on 127.0.0.1 and, where the machine has it, on ::1, each connection on its own thread.
        /// </summary>
        public static void Start(int port)
        {
            Listen(new TcpListener(IPAddress.Loopback, port));
            try
            {
                Listen(new TcpListener(IPAddress.IPv6Loopback, port));
            }
            catch (SocketException)
            {
            }
        }

        static void Listen(TcpListener listener)
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        static int connections;

        static void Serve(TcpClient client)
        {
            int connectionId = Interlocked.Increment(ref connections);
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new BinaryReader(stream);
                try
                {
                    while (true)
                    {
                        int length = reader.ReadInt32();
                        int requestId = reader.ReadInt32();
                        reader.ReadInt32(); // responseTo
                        int opCode = reader.ReadInt32();
                        byte[] body = reader.ReadBytes(length - 16);
                        if (body.Length != length - 16)
                            return;

                        if (opCode == OpQuery)
                        {
                            // flags, fullCollectionName (cstring), numberToSkip, numberToReturn, query
                            int pos = 4;
                            ReadCString(body, ref pos);
                            pos += 8;
                            BsonDocument reply = Run(ReadDocument(body, ref pos), "admin", connectionId);
                            // responseFlags, cursorID, startingFrom, numberReturned
                            var prefix = new byte[20];
                            BitConverter.GetBytes(1).CopyTo(prefix, 16);
                            Send(stream, requestId, OpReply, prefix, reply);
                        }
                        else if (opCode == OpMsg)
                        {
                            BsonDocument reply = Run(ReadMessage(body), null, connectionId);
                            // flagBits 0, then one kind-0 section
                            Send(stream, requestId, OpMsg, new byte[5], reply);
                        }
                        else
                        {
                            Console.WriteLine("Unknown opCode: " + opCode);
                            return;
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// The command of an OP_MSG, with each kind-1 document sequence added to it as an array
        /// under its identifier ("documents" for insert, "deletes" for delete).
        /// </summary>
        static BsonDocument ReadMessage(byte[] body)
        {
            int flags = BitConverter.ToInt32(body, 0);
            int end = body.Length - ((flags & 1) != 0 ? 4 : 0); // checksum
            int pos = 4;
            BsonDocument command = null;
            var sequences = new List<BsonElement>();
            while (pos < end)
            {
                byte kind = body[pos++];
                if (kind == 0)
                {
                    command = ReadDocument(body, ref pos);
                    continue;
                }
                int sectionEnd = pos + BitConverter.ToInt32(body, pos);
                pos += 4;
                string identifier = ReadCString(body, ref pos);
                var documents = new BsonArray();
                while (pos < sectionEnd)
                    documents.Add(ReadDocument(body, ref pos));
                sequences.Add(new BsonElement(identifier, documents));
            }
            foreach (BsonElement sequence in sequences)
                command[sequence.Name] = sequence.Value;
            return command;
        }

        static string ReadCString(byte[] body, ref int pos)
        {
            int start = pos;
            while (body[pos] != 0)
                pos++;
            return Encoding.UTF8.GetString(body, start, pos++ - start);
        }

        static BsonDocument ReadDocument(byte[] body, ref int pos)
        {
            int size = BitConverter.ToInt32(body, pos);
            BsonDocument document = BsonSerializer.Deserialize<BsonDocument>(new MemoryStream(body, pos, size));
            pos += size;
            return document;
        }

        static void Send(NetworkStream stream, int responseTo, int opCode, byte[] prefix, BsonDocument reply)
        {
            byte[] document = reply.ToBson();
            var message = new MemoryStream();
            var writer = new BinaryWriter(message);
            writer.Write(16 + prefix.Length + document.Length);
            writer.Write(0); // requestID
            writer.Write(responseTo);
            writer.Write(opCode);
            writer.Write(prefix);
            writer.Write(document);
            writer.Flush();
            stream.Write(message.GetBuffer(), 0, (int)message.Length);
        }

        static BsonDocument Run(BsonDocument command, string db, int connectionId)
        {
            string name = command.GetElement(0).Name;
            db = db ?? command["$db"].AsString;
            lock (Databases)
            {
                switch (name)
                {
                    case "hello":
                    case "isMaster":
                    case "ismaster":
                        return new BsonDocument
                        {
                            { "helloOk", true }, { "ismaster", true }, { "isWritablePrimary", true },
                            { "maxBsonObjectSize", 16777216 }, { "maxMessageSizeBytes", 48000000 },
                            { "maxWriteBatchSize", 100000 }, { "localTime", DateTime.UtcNow },
                            { "minWireVersion", 0 }, { "maxWireVersion", 17 }, { "connectionId", connectionId }, { "ok", 1.0 }
                        };
                    case "listDatabases":
                        return ListDatabases();
                    case "listCollections":
                        // Every collection of the database is listed, and any filter or nameOnly
                        // in the command is ignored; a real MongoDB server applies them.
                        var collections = new BsonArray();
                        if (Databases.ContainsKey(db))
                            foreach (string collection in Databases[db].Keys)
                                collections.Add(new BsonDocument { { "name", collection }, { "type", "collection" }, { "options", new BsonDocument() } });
                        return Cursor(db + ".$cmd.listCollections", collections);
                    case "insert":
                        return Insert(db, command["insert"].AsString, command["documents"].AsBsonArray);
                    case "find":
                        // A non-empty filter is refused with BadValue, and sort, skip, limit,
                        // projection and batchSize are ignored; a real MongoDB server applies all
                        // of them.
                        if (command.GetValue("filter", new BsonDocument()).AsBsonDocument.ElementCount > 0)
                            return Error("the stand-in server supports only an empty filter", 2, "BadValue");
                        List<BsonDocument> found = Documents(db, command["find"].AsString);
                        // All documents go back in firstBatch with cursor id 0, so the driver
                        // never sends getMore; a real server splits large results into batches and
                        // keeps the cursor open.
                        return Cursor(db + "." + command["find"].AsString, new BsonArray(found ?? new List<BsonDocument>()));
                    case "delete":
                        return Delete(db, command["delete"].AsString, command["deletes"].AsBsonArray);
                    case "drop":
                        if (Databases.ContainsKey(db))
                            Databases[db].Remove(command["drop"].AsString);
                        return new BsonDocument("ok", 1.0);
                    case "dropDatabase":
                        Databases.Remove(db);
                        return new BsonDocument("ok", 1.0);
                }
            }
            Console.WriteLine("Unknown command: " + command);
            return Error("no such command: '" + name + "'", 59, "CommandNotFound");
        }

        static BsonDocument ListDatabases()
        {
            var databases = new BsonArray();
            double totalSize = 0;
            // Only databases holding at least one collection are listed, and sizeOnDisk is the sum
            // of the documents' BSON sizes; a real server also lists its own system databases,
            // such as local, and reports storage size.
            foreach (var database in Databases.Where(x => x.Value.Count > 0))
            {
                double size = database.Value.Values.SelectMany(x => x).Sum(x => (double)x.ToBson().Length);
                totalSize += size;
                databases.Add(new BsonDocument { { "name", database.Key }, { "sizeOnDisk", size }, { "empty", size == 0 } });
            }
            return new BsonDocument { { "databases", databases }, { "totalSize", totalSize }, { "ok", 1.0 } };
        }

        static BsonDocument Insert(string db, string collection, BsonArray documents)
        {
            if (!Databases.ContainsKey(db))
                Databases[db] = new SortedDictionary<string, List<BsonDocument>>();
            if (!Databases[db].ContainsKey(collection))
                Databases[db][collection] = new List<BsonDocument>();
            // The ordered option is ignored, so the loop always stops at the first duplicate _id;
            // a real server given ordered false goes on with the remaining documents and reports
            // each failure.
            for (int i = 0; i < documents.Count; i++)
            {
                BsonDocument document = documents[i].AsBsonDocument;
                // A real server gives a document without _id a new ObjectId as its first field.
                if (!document.Contains("_id"))
                    document.InsertAt(0, new BsonElement("_id", ObjectId.GenerateNewId()));
                // _id is unique: an ordered insert stops at the first duplicate and reports it.
                if (Databases[db][collection].Any(x => x["_id"].Equals(document["_id"])))
                    return new BsonDocument { { "n", i }, { "writeErrors", new BsonArray { new BsonDocument {
                        { "index", i }, { "code", 11000 }, { "errmsg", "E11000 duplicate key error collection: " + db + "." + collection + " index: _id_" } } } }, { "ok", 1.0 } };
                Databases[db][collection].Add(document);
            }
            return new BsonDocument { { "n", documents.Count }, { "ok", 1.0 } };
        }

        static BsonDocument Delete(string db, string collection, BsonArray deletes)
        {
            List<BsonDocument> documents = Documents(db, collection);
            int deleted = 0;
            foreach (BsonDocument delete in deletes)
            {
                // A non-empty filter is refused with BadValue, and an empty filter with limit 1
                // removes the first stored document; a real server deletes the documents matching
                // the filter.
                if (delete["q"].AsBsonDocument.ElementCount > 0)
                    return Error("the stand-in server supports only an empty filter", 2, "BadValue");
                if (documents == null || documents.Count == 0)
                    continue;
                int count = delete.GetValue("limit", 0).ToInt32() == 1 ? 1 : documents.Count;
                documents.RemoveRange(0, count);
                deleted += count;
            }
            return new BsonDocument { { "n", deleted }, { "ok", 1.0 } };
        }

        static List<BsonDocument> Documents(string db, string collection)
        {
            SortedDictionary<string, List<BsonDocument>> collections;
            List<BsonDocument> documents;
            if (Databases.TryGetValue(db, out collections) && collections.TryGetValue(collection, out documents))
                return documents;
            return null;
        }

        static BsonDocument Cursor(string ns, BsonArray firstBatch)
        {
            return new BsonDocument
            {
                { "cursor", new BsonDocument { { "id", 0L }, { "ns", ns }, { "firstBatch", firstBatch } } },
                { "ok", 1.0 }
            };
        }

        static BsonDocument Error(string message, int code, string codeName)
        {
            return new BsonDocument { { "ok", 0.0 }, { "errmsg", message }, { "code", code }, { "codeName", codeName } };
        }
    }
}
