/*
 * Holds the data a host advertises in its broadcast and converts it to and from JSON through a
 * serializable mirror class. A new instance records the current time and device model. Parse and
 * CreateFromJSONStorage overwrite those with the received values, and Serialize copies the
 * properties back into the mirror for JsonUtility.
 */
using System;
using UnityEngine;

namespace Ru.Mirefen.SocketMessagingV2
{
    public class BroadcastData
    {
        [Serializable]
        public class JSONStorage
        {
            public double ServerStartTime;
            public string DeviceName;
            public bool IsRandomGame;
        }

        public double ServerStartTime { get; private set; }
        public string DeviceName { get; private set; }
        public bool IsRandomGame { get; set; }

        public BroadcastData(bool isRandom = false)
        {
            // Milliseconds from DateTime.MinValue to the local current time, stored as a double.
            ServerStartTime = (DateTime.Now - DateTime.MinValue).TotalMilliseconds;
            DeviceName = SystemInfo.deviceModel;
            IsRandomGame = isRandom;
        }

        public static BroadcastData Parse(string source)
        {
            Debug.Log(source);
            return CreateFromJSONStorage(JsonUtility.FromJson<JSONStorage>(source));
        }

        public static BroadcastData CreateFromJSONStorage(JSONStorage storage)
        {
            // The constructor fills in local values first; the initializer then replaces them,
            // which the private setters allow inside this class.
            return new BroadcastData()
            {
                ServerStartTime = storage.ServerStartTime,
                DeviceName = storage.DeviceName,
                IsRandomGame = storage.IsRandomGame
            };
        }

        public string Serialize()
        {
            return  JsonUtility.ToJson(GenerateJsonStorage());
        }

        public JSONStorage GenerateJsonStorage()
        {
            return new JSONStorage()
            {
                ServerStartTime = ServerStartTime,
                DeviceName = DeviceName,
                IsRandomGame = IsRandomGame
            };
        }
    }
}
