// Stand-in for a MongoDB server, which no registry here serves for this machine: a console program on 127.0.0.1
// (port 27017 unless given) that the real MongoDB.Driver talks to over MongoDB's wire protocol. It answers the
// handshake (OP_QUERY) and, by OP_MSG, hello, buildInfo, ping, endSessions, insert, update and find, keeping every
// collection in memory. Filters: field equality (a null matches a missing field too), $eq and $and.
using System.Net;
using System.Net.Sockets;
using System.Text;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;

namespace MongoDb;

public sealed class MongoServerStandIn
{
    private const int OpReply = 1, OpQuery = 2004, OpMsg = 2013;
    private static readonly BsonDocument Ok = new("ok", 1);
    private readonly TcpListener _listener;
    private readonly Dictionary<string, List<BsonDocument>> _collections = [];
    private int _lastRequestId;

    public MongoServerStandIn(int port)
    {
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
    }

    public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

    public static async Task Main(string[] args)
    {
        var server = new MongoServerStandIn(args.Length > 0 ? int.Parse(args[0]) : 27017);
        Console.WriteLine($"MongoDB stand-in listening on 127.0.0.1:{server.Port}");
        await server.ServeAsync();
    }

    public async Task ServeAsync()
    {
        while (true)
        {
            var client = await _listener.AcceptTcpClientAsync();
            _ = Task.Run(() => ServeClientAsync(client));
        }
    }

    private async Task ServeClientAsync(TcpClient client)
    {
        using var _ = client;
        var stream = client.GetStream();
        var length = new byte[4];
        try
        {
            while (true)
            {
                await stream.ReadExactlyAsync(length);
                var message = new byte[BitConverter.ToInt32(length)];
                length.CopyTo(message, 0);
                await stream.ReadExactlyAsync(message.AsMemory(4));
                await stream.WriteAsync(Answer(message));
            }
        }
        catch (IOException)
        {
            // the client closed the connection
        }
    }

    private byte[] Answer(byte[] message)
    {
        var requestId = BitConverter.ToInt32(message, 4);
        if (BitConverter.ToInt32(message, 12) == OpQuery)
        {
            // flags, the collection name (admin.$cmd), how many to skip and to return, then the command;
            // the OP_REPLY: flags, cursor id, starting from, how many documents (one), the document
            var reply = Run(ReadDocument(message, Array.IndexOf(message, (byte)0, 20) + 9));
            return Frame(requestId, OpReply, [.. new byte[16], .. BitConverter.GetBytes(1), .. reply.ToBson()]);
        }

        // OP_MSG: flags, then sections: kind 0 holds the command, kind 1 a sequence of documents under an identifier
        BsonDocument command = null;
        var sequences = new BsonDocument();
        for (var position = 20; position < message.Length;)
        {
            if (message[position++] == 0)
            {
                command = ReadDocument(message, position);
                position += BitConverter.ToInt32(message, position);
                continue;
            }
            var end = position + BitConverter.ToInt32(message, position);
            var identifierEnd = Array.IndexOf(message, (byte)0, position + 4);
            var identifier = Encoding.UTF8.GetString(message, position + 4, identifierEnd - position - 4);
            var documents = new BsonArray();
            for (position = identifierEnd + 1; position < end; position += BitConverter.ToInt32(message, position))
            {
                documents.Add(ReadDocument(message, position));
            }
            sequences[identifier] = documents;
        }
        return Frame(requestId, OpMsg, [.. new byte[5], .. Run(command.Merge(sequences)).ToBson()]);
    }

    private static BsonDocument ReadDocument(byte[] message, int position)
    {
        return BsonSerializer.Deserialize<BsonDocument>(new MemoryStream(message, position, BitConverter.ToInt32(message, position)));
    }

    private byte[] Frame(int responseTo, int opCode, byte[] body)
    {
        var requestId = Interlocked.Increment(ref _lastRequestId);
        return [.. BitConverter.GetBytes(16 + body.Length), .. BitConverter.GetBytes(requestId),
            .. BitConverter.GetBytes(responseTo), .. BitConverter.GetBytes(opCode), .. body];
    }

    private BsonDocument Run(BsonDocument command)
    {
        var name = command.GetElement(0).Name;
        lock (_collections)
        {
            // Every find answers with all matches in firstBatch and cursor id 0, so no getMore
            // ever follows; a real MongoDB server caps the first batch, at 101 documents by
            // default, and serves the rest through the cursor.
            return name switch
            {
                "hello" or "isMaster" or "ismaster" => new BsonDocument
                {
                    { "helloOk", true }, { "isWritablePrimary", true }, { "ismaster", true },
                    { "maxBsonObjectSize", 16 * 1024 * 1024 }, { "maxMessageSizeBytes", 48_000_000 }, { "maxWriteBatchSize", 100_000 },
                    { "localTime", DateTime.UtcNow }, { "logicalSessionTimeoutMinutes", 30 },
                    { "minWireVersion", 0 }, { "maxWireVersion", 21 }, { "ok", 1 }
                },
                "buildInfo" or "buildinfo" => new BsonDocument { { "version", "7.0.0" }, { "versionArray", new BsonArray { 7, 0, 0, 0 } }, { "ok", 1 } },
                "ping" or "endSessions" => Ok,
                "insert" => Insert(Collection(command), command["documents"].AsBsonArray, command.GetValue("ordered", true).ToBoolean()),
                "update" => Update(Collection(command), command["updates"].AsBsonArray),
                "find" => new BsonDocument
                {
                    { "cursor", new BsonDocument
                        {
                            { "firstBatch", new BsonArray(Collection(command).Where(d => Matches(d, command.GetValue("filter", new BsonDocument()).AsBsonDocument))) },
                            { "id", 0L },
                            { "ns", $"{command["$db"]}.{command[0]}" }
                        }
                    },
                    { "ok", 1 }
                },
                _ => new BsonDocument { { "ok", 0 }, { "errmsg", $"no such command: '{name}'" }, { "code", 59 } }
            };
        }
    }

    private List<BsonDocument> Collection(BsonDocument command)
    {
        var name = $"{command["$db"]}.{command[0]}";
        return _collections.TryGetValue(name, out var collection) ? collection : _collections[name] = [];
    }

    private static BsonDocument Insert(List<BsonDocument> collection, BsonArray documents, bool ordered)
    {
        var writeErrors = new BsonArray();
        for (var index = 0; index < documents.Count; index++)
        {
            var document = documents[index].AsBsonDocument;
            if (collection.Any(d => d["_id"].Equals(document["_id"])))
            {
                writeErrors.Add(new BsonDocument { { "index", index }, { "code", 11000 }, { "errmsg", $"E11000 duplicate key error, _id: {document["_id"]}" } });
                if (ordered)
                {
                    break;
                }
                continue;
            }
            collection.Add(document);
        }
        var reply = new BsonDocument { { "n", documents.Count - writeErrors.Count }, { "ok", 1 } };
        return writeErrors.Count == 0 ? reply : reply.Add("writeErrors", writeErrors);
    }

    private static BsonDocument Update(List<BsonDocument> collection, BsonArray updates)
    {
        int matched = 0, modified = 0;
        foreach (var statement in updates.Select(u => u.AsBsonDocument))
        {
            var update = statement["u"].AsBsonDocument;
            // The upsert flag of a statement is ignored: a statement that matches nothing changes
            // nothing, where MongoDB would insert a new document.
            var targets = collection.Where(d => Matches(d, statement["q"].AsBsonDocument))
                .Take(statement.GetValue("multi", false).ToBoolean() ? int.MaxValue : 1).ToList();
            // $set keys are taken as top-level field names, so a dotted path becomes one field
            // with dots in its name, where MongoDB would set the nested field. A document with
            // other update operators such as $inc goes to the replacement branch and is merged in
            // as fields named after those operators, rather than being applied.
            foreach (var target in targets)
            {
                // either the fields of $set, or a replacement that keeps the _id
                var updated = update.Contains("$set")
                    ? new BsonDocument(target).Merge(update["$set"].AsBsonDocument, overwriteExistingElements: true)
                    : new BsonDocument("_id", target["_id"]).Merge(update);
                collection[collection.IndexOf(target)] = updated;
                matched++;
                modified += updated.Equals(target) ? 0 : 1;
            }
        }
        return new BsonDocument { { "n", matched }, { "nModified", modified }, { "ok", 1 } };
    }

    private static bool Matches(BsonDocument document, BsonDocument filter)
    {
        // Only field equality, $eq and $and are understood. Any other operator document, such as
        // $gt or $in, is compared for equality as a plain embedded document, where MongoDB would
        // evaluate the operator.
        return filter.All(condition => condition.Name == "$and"
            ? condition.Value.AsBsonArray.All(part => Matches(document, part.AsBsonDocument))
            : document.GetValue(condition.Name, BsonNull.Value).Equals(
                condition.Value is BsonDocument { ElementCount: 1 } operation && operation.GetElement(0).Name == "$eq" ? operation[0] : condition.Value));
    }
}
