// Stand-in for the game server (account server and gateway in one): frames packets as
// src/ME/Net/TcpConnection.cs does and answers the account flow from what it holds in memory.
// This is its common part; each group of jobs registers its handlers in a file of its own (Server.*.cs).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ProtoBuf;
using pelvavio;
using pelvavio.account;
using pelvavio.game;

namespace GameServer
{
    /// <summary>
    /// A character the server holds for an account.
    /// </summary>
    public partial class Character
    {
        public string account;
        public int charid;
        public string name;
        public Sex sex;
        public Profession profession;
        public int level = 1;
        public long creattime;
    }

    /// <summary>
    /// Listens on 127.0.0.1. Each frame is a big-endian int32 length counting the 12 header bytes,
    /// an int32 protocol id, an int32 session id, then the protobuf body; a reply carries the
    /// session id of its request. Requests on a game session (id above 0) are closed by a
    /// MessageResponse after their replies.
    /// </summary>
    public partial class Server
    {
        public const string Address = "127.0.0.1";
        // The home scene every character starts in (a row of resources/data/config/scene).
        public const int HomeScene = 1;
        private const int HeadSize = 12;

        private static Dictionary<int, Type> _id2Type;
        private static Dictionary<Type, int> _type2Id;

        private TcpListener _listener;
        private Thread _acceptThread;
        private readonly List<Connection> _connections = new List<Connection>();
        private readonly Dictionary<Type, Func<Connection, object, List<IExtensible>>> _handlers = new Dictionary<Type, Func<Connection, object, List<IExtensible>>>();
        private readonly List<Action<Connection, List<IExtensible>>> _loginHooks = new List<Action<Connection, List<IExtensible>>>();
        private readonly List<Action<Character>> _newCharacterHooks = new List<Action<Character>>();
        private readonly List<Action<Character>> _worldHooks = new List<Action<Character>>();
        // Requests are handled one at a time, whichever connection they come from.
        private readonly object _gate = new object();
        private readonly Dictionary<string, List<Character>> _accounts = new Dictionary<string, List<Character>>();
        private int _nextCharId = 10001;

        public int Port { get; private set; }

        static Server()
        {
            _LoadProtocols(typeof(MessageLogin).Assembly);
        }

        public Server()
        {
            _RegisterHome();
            _RegisterBattle();
            _RegisterEquipment();
            _RegisterSocial();
            _RegisterSystem();
            _RegisterProgress();
        }

        // Each group of jobs registers its handlers and hooks in its own file.
        partial void _RegisterHome();
        partial void _RegisterBattle();
        partial void _RegisterEquipment();
        partial void _RegisterSocial();
        partial void _RegisterSystem();
        partial void _RegisterProgress();

        /// <summary>
        /// The replies to a request of type T on a connection; null when the server does not answer it.
        /// </summary>
        public void On<T>(Func<Connection, T, List<IExtensible>> handler)
        {
            _handlers[typeof(T)] = (conn, request) => handler(conn, (T)request);
        }

        /// <summary>
        /// What the login sends after MessageLoginNoti, for the character now on the connection.
        /// </summary>
        public void OnLogin(Action<Connection, List<IExtensible>> hook)
        {
            _loginHooks.Add(hook);
        }

        /// <summary>
        /// Sets up a new character's state.
        /// </summary>
        public void OnNewCharacter(Action<Character> hook)
        {
            _newCharacterHooks.Add(hook);
        }

        /// <summary>
        /// Makes the other players of the world around a user (SeedWorld).
        /// </summary>
        public void OnSeedWorld(Action<Character> hook)
        {
            _worldHooks.Add(hook);
        }

        public void SeedWorld(Character user)
        {
            foreach (var hook in _worldHooks)
                hook(user);
        }

        /// <summary>
        /// Sends a message the server starts (session id 0) to the character's connection, if it is online.
        /// </summary>
        public bool Push(Character character, IExtensible message)
        {
            Connection conn = FindConnection(character);
            if (conn == null)
                return false;
            foreach (var m in _WithVault(character, new List<IExtensible> { message }))
                conn.Send(m, 0);
            return true;
        }

        /// <summary>
        /// Closes the character's connection, as a dropped network would.
        /// </summary>
        public bool Drop(Character character)
        {
            Connection conn = FindConnection(character);
            if (conn == null)
                return false;
            conn.client.Close();
            return true;
        }

        public Connection FindConnection(Character character)
        {
            lock (_connections)
                return _connections.Find(c => c.character == character);
        }

        public List<Connection> GetConnections()
        {
            lock (_connections)
                return _connections.FindAll(c => c.character != null);
        }

        /// <summary>
        /// Port 0 takes any free port; Port then tells which.
        /// </summary>
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            _acceptThread = new Thread(_AcceptLoop) { IsBackground = true, Name = "GameServer.Accept" };
            _acceptThread.Start();
        }

        public void Stop()
        {
            if (_listener == null)
                return;
            _listener.Stop();
            _listener = null;
            lock (_connections)
            {
                foreach (var c in _connections)
                    c.client.Close();
                _connections.Clear();
            }
        }

        public Character AddCharacter(string account, string name, Sex sex, Profession profession)
        {
            lock (_accounts)
            {
                List<Character> list;
                if (!_accounts.TryGetValue(account, out list))
                    _accounts[account] = list = new List<Character>();
                var c = new Character { account = account, charid = _nextCharId++, name = name, sex = sex, profession = profession, creattime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                list.Add(c);
                foreach (var hook in _newCharacterHooks)
                    hook(c);
                return c;
            }
        }

        public List<Character> GetCharacters(string account)
        {
            lock (_accounts)
            {
                List<Character> list;
                return account != null && _accounts.TryGetValue(account, out list) ? new List<Character>(list) : new List<Character>();
            }
        }

        public List<Character> GetAllCharacters()
        {
            var all = new List<Character>();
            lock (_accounts)
                foreach (var list in _accounts.Values)
                    all.AddRange(list);
            return all;
        }

        public Character FindCharacter(int charid)
        {
            lock (_accounts)
            {
                foreach (var list in _accounts.Values)
                    foreach (var c in list)
                        if (c.charid == charid)
                            return c;
            }
            return null;
        }

        private void _AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    var conn = new Connection(client);
                    lock (_connections)
                        _connections.Add(conn);
                    new Thread(() => _Serve(conn)) { IsBackground = true, Name = "GameServer.Client" }.Start();
                }
            }
            catch (Exception) when (_listener == null)
            {
                // Stop closed the listener.
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void _Serve(Connection conn)
        {
            TcpClient client = conn.client;
            try
            {
                NetworkStream stream = client.GetStream();
                byte[] head = new byte[HeadSize];
                while (_ReadFully(stream, head, HeadSize))
                {
                    int len = _ReadInt32(head, 0);
                    int protocolId = _ReadInt32(head, 4);
                    int sessionId = _ReadInt32(head, 8);
                    if (len < HeadSize)
                        break;
                    byte[] body = new byte[len - HeadSize];
                    if (!_ReadFully(stream, body, body.Length))
                        break;

                    Type type;
                    if (!_id2Type.TryGetValue(protocolId, out type))
                    {
                        Console.WriteLine("GameServer: unknown protocol 0x{0:X}", protocolId);
                        continue;
                    }
                    object request;
                    using (var ms = new MemoryStream(body))
                        request = Serializer.NonGeneric.Deserialize(type, ms);

                    List<IExtensible> replies;
                    lock (_gate)
                        replies = Handle(conn, request);
                    if (replies == null)
                    {
                        Console.WriteLine("GameServer: no answer for {0}", type.Name);
                        if (sessionId <= 0) continue;
                        replies = new List<IExtensible>();
                    }
                    if (sessionId > 0 && !(replies.Count > 0 && replies[replies.Count - 1] is MessageResponse))
                        replies.Add(new MessageResponse { req_msg_id = protocolId });
                    foreach (var reply in replies)
                        conn.Send(reply, sessionId);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            finally
            {
                lock (_connections)
                    _connections.Remove(conn);
                client.Close();
            }
        }

        /// <summary>
        /// The replies to one request, in the order they are sent; null when the server does not
        /// answer that message.
        /// </summary>
        public List<IExtensible> Handle(Connection conn, object request)
        {
            var getAccount = request as MessageGetAccountInfo;
            if (getAccount != null)
            {
                var noti = new MessageAccountInfoNoti();
                foreach (var c in GetCharacters(getAccount.account))
                    noti.account_infos.Add(new ClientAccountInfo { charid = c.charid, name = c.name, level = c.level });
                return new List<IExtensible> { noti };
            }
            if (request is MessageGatewayInfoReq)
                return new List<IExtensible> { new MessageGatewayInfoRet { ip = Address, port = (uint)Port } };
            if (request is MessageChooseGatewayReq)
                return new List<IExtensible> { new MessageChooseGatewayRet { ip = Address, port = (uint)Port } };

            var create = request as MessageCreateChar;
            if (create != null)
            {
                Character c = AddCharacter(create.account, create.name, create.sextype, create.profession);
                return new List<IExtensible> { new MessageCreateCharNoti { charid = c.charid } };
            }

            var login = request as MessageLogin;
            if (login != null)
            {
                Character c = FindCharacter(login.charid);
                if (c == null)
                    return new List<IExtensible> { new MessageResponse { error_code = 1, error_desc = "no such character", req_msg_id = _type2Id[typeof(MessageLogin)] } };
                conn.character = c;
                var noti = new MessageLoginNoti
                {
                    server_time = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                    pub_info = new ClientCharPubInfo { charid = c.charid, name = c.name, sex = c.sex, profession = c.profession },
                    pri_info = new ClientCharPriInfo { charid = c.charid, creattime = c.creattime },
                };
                var replies = new List<IExtensible> { noti };
                foreach (var hook in _loginHooks)
                    hook(conn, replies);
                return replies;
            }

            Func<Connection, object, List<IExtensible>> handler;
            if (_handlers.TryGetValue(request.GetType(), out handler))
                return _WithVault(conn.character, handler(conn, request));

            // The start-up requests the client waits on before the home scene: its scene, its copies, its nebulae areas.
            if (request is MessageGetHomeInfoReq)
                return new List<IExtensible> { new MessageBuildBaseInfoNoti { curscene = HomeScene } };
            if (request is MessageGetCopyInfoReq)
                return new List<IExtensible> { new MessageCopyInfoNoti() };
            if (request is MessageGetNebulaeAreaListReq)
                return new List<IExtensible> { new MessageSendNebulaeAreaListNoti() };
            return null;
        }

        /// <summary>
        /// Each assets noti goes with the vault's new amounts (the star map's safe store holds the assets), as the
        /// safe store changing: Player.GetResource reads them.
        /// </summary>
        private static List<IExtensible> _WithVault(Character c, List<IExtensible> replies)
        {
            for (int i = replies.Count - 1; i >= 0; i--)
            {
                var assets = replies[i] as MessageAssetChangeNoti;
                if (assets == null)
                    continue;
                var info = new ClientStarProduceInfo();
                info.safestore.AddRange(assets.kvs.FindAll(kv => c.home.assets.ContainsKey((int)kv.key)));
                if (info.safestore.Count == 0)
                    continue;
                var vault = new MessageStarProduceChangeInfoNoti();
                vault.produce.Add(info);
                replies.Insert(i + 1, vault);
            }
            return replies;
        }

        public static int ProtocolId(Type type)
        {
            return _type2Id[type];
        }

        public static byte[] Frame(IExtensible message, int sessionId)
        {
            using (var ms = new MemoryStream())
            {
                ms.Write(new byte[HeadSize], 0, HeadSize);
                Serializer.NonGeneric.Serialize(ms, message);
                byte[] frame = ms.ToArray();
                _WriteInt32(frame, 0, frame.Length);
                _WriteInt32(frame, 4, _type2Id[message.GetType()]);
                _WriteInt32(frame, 8, sessionId);
                return frame;
            }
        }

        /// <summary>
        /// A message's protocol id is the enum DefaultValue of its id property.
        /// </summary>
        private static void _LoadProtocols(Assembly assembly)
        {
            var id2Type = new Dictionary<int, Type>();
            var type2Id = new Dictionary<Type, int>();
            foreach (Type type in assembly.GetExportedTypes())
            {
                if (!typeof(IExtensible).IsAssignableFrom(type))
                    continue;
                PropertyInfo info = type.GetProperty("id");
                var attr = info == null ? null : info.GetCustomAttribute<DefaultValueAttribute>(false);
                if (attr == null || attr.Value == null || !attr.Value.GetType().IsEnum)
                    continue;
                int id = Convert.ToInt32(attr.Value);
                id2Type[id] = type;
                type2Id[type] = id;
            }
            _type2Id = type2Id;
            _id2Type = id2Type;
        }

        private static bool _ReadFully(Stream stream, byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int n = stream.Read(buffer, offset, count - offset);
                if (n <= 0)
                    return false;
                offset += n;
            }
            return true;
        }

        private static int _ReadInt32(byte[] data, int pos)
        {
            return (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
        }

        private static void _WriteInt32(byte[] data, int pos, int value)
        {
            data[pos] = (byte)(value >> 24);
            data[pos + 1] = (byte)(value >> 16);
            data[pos + 2] = (byte)(value >> 8);
            data[pos + 3] = (byte)value;
        }
    }

    /// <summary>
    /// One client's socket, and the character logged in on it.
    /// </summary>
    public class Connection
    {
        public readonly TcpClient client;
        public Character character;

        public Connection(TcpClient client)
        {
            this.client = client;
        }

        public void Send(IExtensible message, int sessionId)
        {
            byte[] frame = Server.Frame(message, sessionId);
            lock (this)
            {
                try
                {
                    client.GetStream().Write(frame, 0, frame.Length);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    // The client has gone.
                }
            }
        }
    }
}
