// Stand-in for the engine's NetworkTransport: the low-level LAN transport, as real UDP datagrams
// between processes on this machine. A host (AddHost) is a UDP socket bound to LocalAddress and the
// port the code gives. Connect, data on a channel, disconnects and discovery broadcasts come out of
// Receive, which never blocks. A timer thread sends the pings that keep connections alive, repeats
// connect requests and sends the discovery broadcasts every interval, so a process that stops
// polling for a while keeps its connections; a peer not heard from for TimeoutMs (or a connect
// not answered in that time) ends with a DisconnectEvent carrying NetworkError.Timeout.
// Nothing is ever sent to an address outside 127.0.0.0/8.
//
// Datagram format (ints in BitConverter order; both ends are on this machine):
//   connection: [0] kind (1 connect, 2 accept, 3 data, 4 disconnect, 5 ping), [1..4] the sender's
//               connection id, [5..8] the receiver's connection id (0 in a connect), [9] the
//               channel id, [10..] the data (kind 3 only).
//   broadcast:  [0] kind 6, [1..4] key, [5..8] version, [9..12] subversion, [13..] the message.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.Networking.Types;
using UnityEngine.StandIn;

namespace UnityEngine.Networking
{
    public static class NetworkTransport
    {
        private const byte ConnectKind = 1;
        private const byte AcceptKind = 2;
        private const byte DataKind = 3;
        private const byte DisconnectKind = 4;
        private const byte PingKind = 5;
        private const byte BroadcastKind = 6;
        private const int HeaderSize = 10;
        private const int BroadcastHeaderSize = 13;
        private const int TickMs = 50;
        private const int PingMs = 500;
        private const int TimeoutMs = 3000;

        private static readonly object gate = new object();
        private static readonly List<Host> hosts = new List<Host>();
        private static readonly Queue<Event> events = new Queue<Event>();
        private static readonly List<Peer> released = new List<Peer>();
        private static readonly byte[] receiveBuffer = new byte[65536];
        private static Timer timer;
        private static Host discoveryHost;
        private static byte[] discoveryDatagram;
        private static IPEndPoint[] discoveryTargets;
        private static int discoveryInterval;
        private static long discoverySent;

        static NetworkTransport()
        {
            Engine.ResetRequested += Shutdown;
        }

        /// <summary>
        /// Setting: this process's loopback address, where every host binds. Default: the
        /// environment variable STANDIN_ADDRESS, else 127.0.0.1.
        /// </summary>
        public static string LocalAddress { get; set; } = Setting("STANDIN_ADDRESS", "127.0.0.1");

        /// <summary>
        /// Setting: the loopback addresses discovery broadcasts go to (this process's own address is
        /// skipped). Default: the environment variable STANDIN_BROADCAST, comma-separated, else
        /// 127.0.0.1.
        /// </summary>
        public static string[] BroadcastAddresses { get; set; } = Setting("STANDIN_BROADCAST", "127.0.0.1")
            .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

        /// <summary>
        /// Empty in this stub: the config is ignored and nothing has to run before the other calls,
        /// whereas the engine's Init applies these global settings and must come before any other
        /// transport call.
        /// </summary>
        public static void Init(GlobalConfig config)
        {
        }

        /// <summary>Binds a socket on LocalAddress; port 0 lets the system pick one. -1 if the bind fails.</summary>
        public static int AddHost(HostTopology topology, int port = 0)
        {
            lock (gate)
            {
                var address = ToLoopback(LocalAddress);
                var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                try
                {
                    socket.Bind(new IPEndPoint(address, port));
                }
                catch (SocketException e)
                {
                    socket.Close();
                    Debug.LogError("NetworkTransport: can't bind " + address + ":" + port + ": " + e.Message);
                    return -1;
                }
                socket.Blocking = false;
                var host = new Host { Id = hosts.Count, Socket = socket, Topology = topology };
                hosts.Add(host);
                if (timer == null)
                {
                    timer = new Timer(state => Tick(), null, TickMs, TickMs);
                }
                return host.Id;
            }
        }

        /// <summary>
        /// Asks address:port for a connection and gives its id at once; ConnectEvent follows from
        /// Receive when the other side answers. Addresses may be plain or "::ffff:"-prefixed.
        /// </summary>
        public static int Connect(int hostId, string address, int port, int exceptionConnectionId, out byte error)
        {
            lock (gate)
            {
                var host = FindHost(hostId);
                IPAddress ip;
                if (host == null)
                {
                    error = (byte)NetworkError.WrongHost;
                    return 0;
                }
                if (!TryLoopback(address, out ip))
                {
                    Debug.LogWarning("NetworkTransport: " + address + " is not a loopback address; not connecting");
                    // A non-loopback address gives DNSFailure here and no datagram is sent, where
                    // the engine would try to reach the address.
                    error = (byte)NetworkError.DNSFailure;
                    return 0;
                }
                if (host.Peers.Count >= host.Topology.MaxConnections)
                {
                    error = (byte)NetworkError.NoResources;
                    return 0;
                }
                var peer = AddPeer(host, new IPEndPoint(ip, port));
                SendToPeer(peer, ConnectKind, 0, null, 0);
                error = (byte)NetworkError.Ok;
                return peer.Id;
            }
        }

        public static bool Send(int hostId, int connectionId, int channelId, byte[] buffer, int size, out byte error)
        {
            lock (gate)
            {
                var peer = FindPeer(hostId, connectionId, out error);
                if (peer == null)
                {
                    return false;
                }
                if (!peer.Connected)
                {
                    error = (byte)NetworkError.WrongConnection;
                    return false;
                }
                if (channelId < 0 || channelId >= peer.Host.Topology.Config.ChannelCount)
                {
                    error = (byte)NetworkError.WrongChannel;
                    return false;
                }
                SendToPeer(peer, DataKind, channelId, buffer, size);
                return true;
            }
        }

        /// <summary>Tells the other side and ends the connection; both sides get DisconnectEvent.</summary>
        public static bool Disconnect(int hostId, int connectionId, out byte error)
        {
            lock (gate)
            {
                var peer = FindPeer(hostId, connectionId, out error);
                if (peer == null)
                {
                    return false;
                }
                SendToPeer(peer, DisconnectKind, 0, null, 0);
                Close(peer, NetworkError.Ok);
                return true;
            }
        }

        /// <summary>
        /// The next event of any host, or Nothing. A disconnected connection's info stays readable
        /// until the next call.
        /// </summary>
        public static NetworkEventType Receive(out int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        {
            lock (gate)
            {
                foreach (var peer in released)
                {
                    peer.Host.Peers.Remove(peer.Id);
                }
                released.Clear();
                Poll();

                hostId = -1;
                connectionId = 0;
                channelId = 0;
                receivedSize = 0;
                error = (byte)NetworkError.Ok;
                if (events.Count == 0)
                {
                    return NetworkEventType.Nothing;
                }

                var e = events.Dequeue();
                hostId = e.Host.Id;
                connectionId = e.Peer != null ? e.Peer.Id : 0;
                channelId = e.Channel;
                error = (byte)e.Error;
                if (e.Type == NetworkEventType.DataEvent)
                {
                    receivedSize = Copy(e.Data, buffer, bufferSize, out error);
                }
                else if (e.Type == NetworkEventType.DisconnectEvent)
                {
                    released.Add(e.Peer);
                }
                else if (e.Type == NetworkEventType.BroadcastEvent)
                {
                    e.Host.LastBroadcast = e;
                }
                return e.Type;
            }
        }

        /// <summary>The other side's address as "::ffff:a.b.c.d" and its port.</summary>
        public static void GetConnectionInfo(int hostId, int connectionId, out string address, out int port, out NetworkID network, out NodeID dstNode, out byte error)
        {
            lock (gate)
            {
                network = NetworkID.Invalid;
                dstNode = NodeID.Invalid;
                var host = FindHost(hostId);
                Peer peer = null;
                if (host == null || !host.Peers.TryGetValue(connectionId, out peer))
                {
                    address = string.Empty;
                    port = 0;
                    error = (byte)(host == null ? NetworkError.WrongHost : NetworkError.WrongConnection);
                    return;
                }
                address = FormatAddress(peer.EndPoint);
                port = peer.EndPoint.Port;
                error = (byte)NetworkError.Ok;
            }
        }

        /// <summary>The host then takes broadcasts carrying this key, version and subversion.</summary>
        public static bool SetBroadcastCredentials(int hostId, int key, int version, int subversion, out byte error)
        {
            lock (gate)
            {
                var host = FindHost(hostId);
                if (host == null)
                {
                    error = (byte)NetworkError.WrongHost;
                    return false;
                }
                host.Credentials = new[] { key, version, subversion };
                error = (byte)NetworkError.Ok;
                return true;
            }
        }

        /// <summary>
        /// Sends the message from the host to broadcastPort of each of BroadcastAddresses but this
        /// process's own, now and every timeout milliseconds, until StopBroadcastDiscovery.
        /// Throws if one of BroadcastAddresses is outside 127.0.0.0/8.
        /// </summary>
        public static bool StartBroadcastDiscovery(int hostId, int broadcastPort, int key, int version, int subversion, byte[] buffer, int size, int timeout, out byte error)
        {
            lock (gate)
            {
                var host = FindHost(hostId);
                if (host == null)
                {
                    error = (byte)NetworkError.WrongHost;
                    return false;
                }
                if (discoveryHost != null)
                {
                    error = (byte)NetworkError.WrongOperation;
                    return false;
                }
                var own = ((IPEndPoint)host.Socket.LocalEndPoint).Address;
                // The targets are the configured loopback addresses on broadcastPort, not the LAN
                // broadcast address the engine sends to. ToLoopback throws for any other entry
                // rather than returning an error byte.
                discoveryTargets = BroadcastAddresses.Select(ToLoopback).Where(a => !a.Equals(own))
                    .Select(a => new IPEndPoint(a, broadcastPort)).ToArray();
                discoveryDatagram = new byte[BroadcastHeaderSize + size];
                discoveryDatagram[0] = BroadcastKind;
                WriteInt(discoveryDatagram, 1, key);
                WriteInt(discoveryDatagram, 5, version);
                WriteInt(discoveryDatagram, 9, subversion);
                Buffer.BlockCopy(buffer, 0, discoveryDatagram, BroadcastHeaderSize, size);
                discoveryInterval = timeout;
                discoveryHost = host;
                SendBroadcast();
                error = (byte)NetworkError.Ok;
                return true;
            }
        }

        public static void StopBroadcastDiscovery()
        {
            lock (gate)
            {
                discoveryHost = null;
            }
        }

        public static bool IsBroadcastDiscoveryRunning()
        {
            lock (gate)
            {
                return discoveryHost != null;
            }
        }

        /// <summary>The message of the host's last BroadcastEvent.</summary>
        public static void GetBroadcastConnectionMessage(int hostId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        {
            lock (gate)
            {
                var host = FindHost(hostId);
                if (host == null || host.LastBroadcast == null)
                {
                    receivedSize = 0;
                    error = (byte)(host == null ? NetworkError.WrongHost : NetworkError.WrongOperation);
                    return;
                }
                receivedSize = Copy(host.LastBroadcast.Data, buffer, bufferSize, out error);
            }
        }

        /// <summary>The sender of the host's last BroadcastEvent, as "::ffff:a.b.c.d", and its port.</summary>
        public static void GetBroadcastConnectionInfo(int hostId, out string address, out int port, out byte error)
        {
            lock (gate)
            {
                var host = FindHost(hostId);
                if (host == null || host.LastBroadcast == null)
                {
                    address = string.Empty;
                    port = 0;
                    error = (byte)(host == null ? NetworkError.WrongHost : NetworkError.WrongOperation);
                    return;
                }
                address = FormatAddress(host.LastBroadcast.From);
                port = host.LastBroadcast.From.Port;
                error = (byte)NetworkError.Ok;
            }
        }

        /// <summary>Closes the host's socket with its connections; its id is not given out again.</summary>
        public static bool RemoveHost(int hostId)
        {
            lock (gate)
            {
                var host = FindHost(hostId);
                if (host == null)
                {
                    return false;
                }
                host.Socket.Close();
                hosts[hostId] = null;
                var left = events.Where(e => e.Host != host).ToList();
                events.Clear();
                left.ForEach(events.Enqueue);
                if (discoveryHost == host)
                {
                    discoveryHost = null;
                }
                return true;
            }
        }

        /// <summary>Closes every host without telling the peers (they time out); ids start again at 0.</summary>
        public static void Shutdown()
        {
            lock (gate)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                foreach (var host in hosts.Where(h => h != null))
                {
                    host.Socket.Close();
                }
                hosts.Clear();
                events.Clear();
                released.Clear();
                discoveryHost = null;
            }
        }

        private static void Poll()
        {
            long now = Environment.TickCount64;
            foreach (var host in hosts.Where(h => h != null))
            {
                while (host.Socket.Available > 0)
                {
                    EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    int length = host.Socket.ReceiveFrom(receiveBuffer, ref from);
                    Handle(host, length, (IPEndPoint)from, now);
                }
                foreach (var peer in host.Peers.Values)
                {
                    if (!peer.Closed && now - peer.LastHeard > TimeoutMs)
                    {
                        Close(peer, NetworkError.Timeout);
                    }
                }
            }
        }

        private static void Handle(Host host, int length, IPEndPoint from, long now)
        {
            var data = receiveBuffer;
            if (length < HeaderSize || !IsLoopback(from.Address))
            {
                return;
            }
            if (data[0] == BroadcastKind)
            {
                HandleBroadcast(host, length, from);
                return;
            }

            int sender = BitConverter.ToInt32(data, 1);
            int receiver = BitConverter.ToInt32(data, 5);
            if (data[0] == ConnectKind)
            {
                var known = FindRemote(host, from, sender);
                if (known == null)
                {
                    if (host.Peers.Count >= host.Topology.MaxConnections)
                    {
                        return;
                    }
                    known = AddPeer(host, from);
                    known.RemoteId = sender;
                    known.Connected = true;
                    events.Enqueue(new Event { Type = NetworkEventType.ConnectEvent, Host = host, Peer = known });
                }
                SendToPeer(known, AcceptKind, 0, null, 0);
                return;
            }
            if (data[0] == AcceptKind)
            {
                Peer waiting;
                if (host.Peers.TryGetValue(receiver, out waiting) && !waiting.Closed && !waiting.Connected && waiting.EndPoint.Equals(from))
                {
                    waiting.RemoteId = sender;
                    waiting.Connected = true;
                    waiting.LastHeard = now;
                    events.Enqueue(new Event { Type = NetworkEventType.ConnectEvent, Host = host, Peer = waiting });
                }
                return;
            }

            var peer = FindRemote(host, from, sender);
            if (peer == null)
            {
                return;
            }
            peer.LastHeard = now;
            if (data[0] == DataKind)
            {
                var payload = new byte[length - HeaderSize];
                Buffer.BlockCopy(data, HeaderSize, payload, 0, payload.Length);
                events.Enqueue(new Event { Type = NetworkEventType.DataEvent, Host = host, Peer = peer, Channel = data[9], Data = payload });
            }
            else if (data[0] == DisconnectKind)
            {
                Close(peer, NetworkError.Ok);
            }
        }

        private static void HandleBroadcast(Host host, int length, IPEndPoint from)
        {
            var data = receiveBuffer;
            if (length < BroadcastHeaderSize || host.Credentials == null
                || BitConverter.ToInt32(data, 1) != host.Credentials[0]
                || BitConverter.ToInt32(data, 5) != host.Credentials[1]
                || BitConverter.ToInt32(data, 9) != host.Credentials[2])
            {
                return;
            }
            var message = new byte[length - BroadcastHeaderSize];
            Buffer.BlockCopy(data, BroadcastHeaderSize, message, 0, message.Length);
            events.Enqueue(new Event { Type = NetworkEventType.BroadcastEvent, Host = host, Data = message, From = from });
        }

        /// <summary>Timer thread: pings, repeated connect requests and the discovery broadcasts.</summary>
        private static void Tick()
        {
            lock (gate)
            {
                long now = Environment.TickCount64;
                foreach (var host in hosts.Where(h => h != null))
                {
                    foreach (var peer in host.Peers.Values)
                    {
                        if (!peer.Closed && now - peer.LastSent >= PingMs)
                        {
                            SendToPeer(peer, peer.Connected ? PingKind : ConnectKind, 0, null, 0);
                        }
                    }
                }
                if (discoveryHost != null && now - discoverySent >= discoveryInterval)
                {
                    SendBroadcast();
                }
            }
        }

        private static void SendBroadcast()
        {
            foreach (var target in discoveryTargets)
            {
                Transmit(discoveryHost.Socket, discoveryDatagram, target);
            }
            discoverySent = Environment.TickCount64;
        }

        private static void SendToPeer(Peer peer, byte kind, int channel, byte[] data, int size)
        {
            var datagram = new byte[HeaderSize + size];
            datagram[0] = kind;
            WriteInt(datagram, 1, peer.Id);
            WriteInt(datagram, 5, peer.RemoteId);
            datagram[9] = (byte)channel;
            if (size > 0)
            {
                Buffer.BlockCopy(data, 0, datagram, HeaderSize, size);
            }
            Transmit(peer.Host.Socket, datagram, peer.EndPoint);
            peer.LastSent = Environment.TickCount64;
        }

        /// <summary>Every datagram leaves here, and only towards 127.0.0.0/8.</summary>
        private static void Transmit(Socket socket, byte[] datagram, IPEndPoint to)
        {
            if (!IsLoopback(to.Address))
            {
                throw new InvalidOperationException("NetworkTransport: " + to.Address + " is outside 127.0.0.0/8");
            }
            socket.SendTo(datagram, to);
        }

        private static Peer AddPeer(Host host, IPEndPoint endPoint)
        {
            var peer = new Peer { Host = host, Id = host.NextConnectionId++, EndPoint = endPoint, LastHeard = Environment.TickCount64 };
            host.Peers.Add(peer.Id, peer);
            return peer;
        }

        private static void Close(Peer peer, NetworkError error)
        {
            peer.Closed = true;
            events.Enqueue(new Event { Type = NetworkEventType.DisconnectEvent, Host = peer.Host, Peer = peer, Error = error });
        }

        private static Host FindHost(int hostId)
        {
            return hostId >= 0 && hostId < hosts.Count ? hosts[hostId] : null;
        }

        private static Peer FindPeer(int hostId, int connectionId, out byte error)
        {
            var host = FindHost(hostId);
            Peer peer = null;
            if (host == null)
            {
                error = (byte)NetworkError.WrongHost;
                return null;
            }
            if (!host.Peers.TryGetValue(connectionId, out peer) || peer.Closed)
            {
                error = (byte)NetworkError.WrongConnection;
                return null;
            }
            error = (byte)NetworkError.Ok;
            return peer;
        }

        /// <summary>The open connection with the other side's endpoint and connection id.</summary>
        private static Peer FindRemote(Host host, IPEndPoint from, int remoteId)
        {
            return host.Peers.Values.FirstOrDefault(p => !p.Closed && p.RemoteId == remoteId && p.EndPoint.Equals(from));
        }

        private static int Copy(byte[] data, byte[] buffer, int bufferSize, out byte error)
        {
            int size = Math.Min(data.Length, bufferSize);
            Buffer.BlockCopy(data, 0, buffer, 0, size);
            error = (byte)(data.Length > bufferSize ? NetworkError.MessageToLong : NetworkError.Ok);
            return size;
        }

        private static void WriteInt(byte[] datagram, int offset, int value)
        {
            BitConverter.TryWriteBytes(new Span<byte>(datagram, offset, 4), value);
        }

        private static string FormatAddress(IPEndPoint endPoint)
        {
            return "::ffff:" + endPoint.Address;
        }

        private static bool IsLoopback(IPAddress address)
        {
            return address.AddressFamily == AddressFamily.InterNetwork && address.GetAddressBytes()[0] == 127;
        }

        private static bool TryLoopback(string address, out IPAddress ip)
        {
            var text = (address ?? string.Empty).Trim();
            if (text.StartsWith("::ffff:", StringComparison.OrdinalIgnoreCase))
            {
                text = text.Substring(7);
            }
            return IPAddress.TryParse(text, out ip) && IsLoopback(ip);
        }

        private static IPAddress ToLoopback(string address)
        {
            IPAddress ip;
            if (!TryLoopback(address, out ip))
            {
                throw new ArgumentException("NetworkTransport: " + address + " is not an address in 127.0.0.0/8");
            }
            return ip;
        }

        private static string Setting(string variable, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrWhiteSpace(value) ? fallback : value;
        }

        private sealed class Host
        {
            public int Id;
            public Socket Socket;
            public HostTopology Topology;
            public readonly Dictionary<int, Peer> Peers = new Dictionary<int, Peer>();
            public int NextConnectionId = 1;
            public int[] Credentials;
            public Event LastBroadcast;
        }

        private sealed class Peer
        {
            public Host Host;
            public int Id;
            public int RemoteId;
            public IPEndPoint EndPoint;
            public bool Connected;
            public bool Closed;
            public long LastHeard;
            public long LastSent;
        }

        private sealed class Event
        {
            public NetworkEventType Type;
            public Host Host;
            public Peer Peer;
            public int Channel;
            public byte[] Data;
            public NetworkError Error;
            public IPEndPoint From;
        }
    }
}
