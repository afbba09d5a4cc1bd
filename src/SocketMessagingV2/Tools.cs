/*
 * Static helpers for the socket messaging layer. They resolve a connection's address from
 * NetworkTransport, and serialize vectors, game state and one-byte commands and send them on a
 * given socket, connection and channel. They also convert strings to and from raw UTF-16 bytes for
 * broadcast payloads. Most send helpers return the NetworkTransport error byte, but
 * SendNetworkGameState and the shorter SendByteCommand overload discard it.
 */
using System;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Types;
using static Ru.Mirefen.AirhockeyVR.Networking.IpExtracter;
using Ru.Mirefen.SocketMessaging;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class Tools
    {
        public static bool GetConnectionAddressByEventInfo(BaseMessageReceiver.EventInfo eventInfo, out string address)
        {
            return GetConnectionAddress(eventInfo.HostID, eventInfo.ConnectionID, out address);
        }

        /// <summary>
        /// The raw address from GetConnectionInfo is passed through IpExtracter.Extract, whose
        /// output and success flag become this method's result.
        /// </summary>
        public static bool GetConnectionAddress(int hostId, int connectionId, out string address)
        {
            int port;
            NetworkID networkID;
            NodeID nodeId;
            byte error;
            NetworkTransport.GetConnectionInfo(hostId, connectionId, out address, out port, out networkID, out nodeId,
                out error);
            return Extract(address, out address);
        }

        public static byte SendVector2(Vector2 vector2, int socket, int connection, int channel)
        {
            byte error;
            byte[] data = ConvertTools.Vector2ToByteArray(vector2);
            NetworkTransport.Send(socket, connection, channel, data, data.Length, out error);
            return error;
        }

        public static byte SendVector3(Vector3 vector3, int socket, int connection, int channel)
        {
            byte error;
            byte[] data = ConvertTools.Vector3ToByteArray(vector3);
            NetworkTransport.Send(socket, connection, channel, data, data.Length, out error);
            return error;
        }

        public static byte SendVector2Array(int socket, int connection, int channel, params Vector2[] vectors)
        {
            byte error;
            byte[] data = ConvertTools.Vector2ArrayToByteArray(vectors);
            NetworkTransport.Send(socket, connection, channel, data, data.Length, out error);
            return error;
        }

        public static byte SendVector3Array(int socket, int connection, int channel, params Vector3[] vectors)
        {
            byte error;
            byte[] data = ConvertTools.Vector3ArrayToByteArray(vectors);
            NetworkTransport.Send(socket, connection, channel, data, data.Length, out error);
            return error;
        }

        public static void SendNetworkGameState(NetworkGameState state, int socket, int connection, int channel)
        {
            byte error;
            byte[] data = state.Serialize();
            NetworkTransport.Send(socket, connection, channel, data, data.Length, out error);
        }

        public static void SendByteCommand(byte command, int socket, int connection, int channel)
        {
            byte error;
            SendByteCommand(command, socket, connection, channel, out error);
        }

        public static void SendByteCommand(byte command, int socket, int connection, int channel, out byte error)
        {
            // The whole payload is the command byte, so the receiver reads it from data[0].
            byte[] bytes = new byte[1];
            bytes[0] = command;
            NetworkTransport.Send(socket, connection, channel, bytes, 1, out error);
        }

        public static byte[] GetBytes(string str)
        {
            // Copies the raw UTF-16 code units at two bytes per char, so "ab" becomes 4 bytes in
            // the machine's byte order.
            byte[] bytes = new byte[str.Length*sizeof (char)];
            Buffer.BlockCopy(str.ToCharArray(), 0,  bytes, 0, bytes.Length);
            return bytes;
        } 

        public static string GetString(byte[] bytes)
        {
            // Reverses GetBytes: 4 bytes give 2 chars.
            char[] chars = new char[bytes.Length/2];
            Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }
    }
}
