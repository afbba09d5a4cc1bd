/*
 * Keeps a sliding window of the most recent ball events and tells subscribers after each new one.
 * ProvokeEvent does nothing while deactivated; otherwise it appends the event, drops the oldest
 * entry once the count passes QueueSize, and then calls OnEvent with the queue itself. Subscribers
 * read the window through Events, oldest first. Awake publishes the component through Instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Ru.Mirefen.PingPongVR.Ball.EventQueue
{
    public class BallEventsQueue : MonoBehaviour
    {
        public static BallEventsQueue Instance { get; private set; }

        public int QueueSize = 5;

        public Action<BallEventsQueue> OnEvent = (queue) => { };

        public bool IsActivated
        {
            get { return isActivated; }
            set
            {
                isActivated = value;
                // Switching the queue off also empties it, so events from before the switch can't
                // be matched later.
                if (!isActivated)
                    eventList.Clear();
            }
        }

        public ReadOnlyCollection<BallEvent> Events
        {
            get { return eventList.AsReadOnly(); }
        }

        private List<BallEvent> eventList = new List<BallEvent>();
        private bool isActivated = true;

        public void ProvokeEvent(BallEvent ballEvent)
        {
            if (!IsActivated)
                return;

            Debug.Log("+++ add event " + ballEvent);

            AddEventToList(ballEvent);

            OnEvent(this);
        }

        private void AddEventToList(BallEvent ballEvent)
        {
            eventList.Add(ballEvent);

            // With QueueSize 5, adding a sixth event makes Count 6, and the event at index 0 is
            // removed. Only one item is trimmed per add.
            if (eventList.Count > QueueSize)
                eventList.RemoveAt(0);
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
