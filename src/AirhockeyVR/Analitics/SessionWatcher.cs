/*
 * Tracks app usage sessions. Gaining focus starts a new SessionInfo with a fresh GUID, start time,
 * device description and platform. Losing focus stamps the end time and sends the session through
 * StatisticSender. Awake publishes the component as a static instance and opens the first session
 * directly; Start reports an app-open event.
 */
using Ru.Mirefen.AirhockeyVR.Analitics.Events;
using Ru.Mirefen.AirhockeyVR.Analitics.Utility;
using Ru.Mirefen.VRPlatformSwitcher;

using UnityEngine;
namespace Ru.Mirefen.AirhockeyVR.Analitics
{
    public class SessionWatcher : MonoBehaviour
    {
        public static SessionWatcher Instance { get; private set; }

        public SessionInfo SessionInfo { get; private set; }

        void Awake()
        {
            // Each new instance replaces the static one.
            Instance = this;
            OnApplicationFocus(true);
        }

        void Start()
        {
            StatisticSender.SendOpenAppEvent(new OpenAppEvent());
        }

        void OnApplicationFocus(bool isFocused)
        {
            if (isFocused)
            {
                SessionInfo = new SessionInfo()
                {
                    SessionGUID = GenerateGuid(),
                    StartTime = TimeTool.UTCNow(),
                    DeviceInfo = DeviceInfo(),
                    Platform = Platform()
                };
            }
            else
            {
                SessionInfo.EndTime = TimeTool.UTCNow();
                StatisticSender.SendSessionInfo(SessionInfo);
            }
        }

        string DeviceInfo()
        {
            // The device model and GPU name, joined by a semicolon.
            return SystemInfo.deviceModel + ";" + SystemInfo.graphicsDeviceName;
        }

        string GenerateGuid()
        {
            return System.Guid.NewGuid().ToString();
        }

        string Platform()
        {
            // Always reports GearVR, whatever device is running.
            return VRPlatforms.GearVR.ToString();
        }
    }
}
