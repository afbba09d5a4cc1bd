/*
 * Screen overlay logger that writes a line only for NetworkTransport error bytes other than Ok.
 * Each line shows the NetworkError name and the optional message.
 */
using Ru.Mirefen.Tools;
using UnityEngine.Networking;

namespace Ru.Mirefen.SocketMessaging.Tools
{
    public class NetworkLogger : ScreenOverlayLogger
    {
        public void LogNetworkError(byte error, string message = null)
        {
            if (error != (byte) NetworkError.Ok)
            {
                NetworkError ne = (NetworkError) error;
                Log("Error: " + ne + " - message : " + message);
            }
        }
    }
}
