/*
 * Receives network events for the test client and turns them into typed UnityEvents. Incoming data
 * is matched against the AirHockeyClient channel ids and decoded into a Vector2 position, a
 * command byte, a washer position or position-and-velocity pair, or a GameState. Connect and
 * disconnect events are forwarded to the client. The client is fetched in Start from the same
 * GameObject, so it must sit beside this component.
 */
using System;
using static Ru.Mirefen.AirhockeyVR.Networking.Server;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Ru.Mirefen.SocketMessaging.Test
{
    public class MessageHandler : MessageReceiver
    {
        private AirHockeyClient client;

        [HideInInspector]
        public ScrollRect.ScrollRectEvent OnPositionEvent=new ScrollRect.ScrollRectEvent();
        [HideInInspector]
        public ScrollRect.ScrollRectEvent OnWasherPositionEvent = new ScrollRect.ScrollRectEvent();
        [HideInInspector]
        public PositionAndVelocityEvent OnWasherVelocity= new PositionAndVelocityEvent();
        [HideInInspector]
        public OnCommandEvent OnCommand =new OnCommandEvent();
        [HideInInspector]
        public OnGameStateSyncEvent OnGameStateSync=new OnGameStateSyncEvent();

        protected override void OnDataEvent(EventInfo eventInfo, byte[] data, int dataSize)
        {
            // Each channel is tested with a separate if, so every packet is compared against all
            // four channel ids in turn.
            if (eventInfo.ChannelID == client.Position2DChannel)
            {
                OnPositionEvent.Invoke(ConvertTools.ByteArrayToVector2(data));
            }

            if (eventInfo.ChannelID == client.CommandChannel)
            {
                OnCommand.Invoke(data[0]);
            }

            if (eventInfo.ChannelID == client.WasherChannel)
            {
                // Eight bytes is a lone Vector2 from SendWasherPosition, and sixteen is the
                // position-and-velocity pair; any other size is ignored.
                if (dataSize == sizeof(float) * 2)
                {
                    OnWasherPositionEvent.Invoke(ConvertTools.ByteArrayToVector2(data));
                }
                else if (dataSize == sizeof(float) * 2 * 2)
                {
                    // The 16-byte payload is split into two 8-byte halves, position first,
                    // matching the layout SendWasherPositionAndVelocity writes.
                    byte[] d1 = new byte[sizeof(float) * 2];
                    byte[] d2 = new byte[sizeof(float)*2];
                    System.Buffer.BlockCopy(data,0,d1,0,2*sizeof(float));
                    System.Buffer.BlockCopy(data,2*sizeof(float),d2,0,2*sizeof(float));

                    Vector2 pos = ConvertTools.ByteArrayToVector2(d1);
                    Vector2 vel = ConvertTools.ByteArrayToVector2(d2);
                    OnWasherVelocity.Invoke(pos,vel);
                }
            }

            if (eventInfo.ChannelID == client.GameStateSyncChannel)
            {
   
                OnGameStateSync.Invoke(GameState.Deserialize(data));
            }
        }

        protected override void OnConnectedEvent(EventInfo eventInfo)
        {
            client.OnConnectEvent(eventInfo);
        }

        protected override void OnDisconnectEvent(EventInfo eventInfo)
        {
            client.OnDisconnectEvent(eventInfo);
        }

        void Start()
        {
            client = GetComponent<AirHockeyClient>();
        }

        /// <summary>
        /// Concrete serializable subclasses let Unity show and store these generic events.
        /// </summary>
        [Serializable]
        public class PositionAndVelocityEvent : UnityEvent<Vector2, Vector2>
        {
        }

        [Serializable]
        public class OnCommandEvent : UnityEvent<byte>
        {
        }

        [Serializable]
        public class OnGameStateSyncEvent : UnityEvent<GameState>
        {
        }

    }
}
