/*
 * A list entry for one remote candidate. Assigning ConnectionData shows the candidate's device
 * name, and clicking passes the candidate to OnClick. The mark image switches between a selected
 * sprite, a play sprite and hidden, and IsSetAsSelected is true only for the selected sprite.
 */
using Ru.Mirefen.SocketMessagingV2;
using UnityEngine;
using UnityEngine.UI;

namespace Ru.Mirefen.AirhockeyVR.UI.Networking
{
    public class SearchPlayersCandidateButton : MonoBehaviour
    {
        public System.Action<RemoteCandidate> OnClick = (remoteCandidate) => { };

        public Sprite SelectedSprite;

        public Sprite PlaySprite;

        public Image AvailableMark;

        Button targetButton;
        Text targetText;

        Data connectionData;
        public Data ConnectionData
        {
            get
            {
                return connectionData;
            }
            set
            {
                connectionData = value;

                ApplyData();
            }
        }

        public bool IsSetAsSelected
        {
            get;
            private set;
        }

        public void ShowSelectedMark()
        {
            ShowMarkSprite(SelectedSprite);
            IsSetAsSelected = true;
        }

        public void ShowPlayMark()
        {
            ShowMarkSprite(PlaySprite);
            IsSetAsSelected = false;
        }

        public void HideMark()
        {
            AvailableMark.gameObject.SetActive(false);
            IsSetAsSelected = false;
        }

        void ShowMarkSprite(Sprite sprite)
        {
            AvailableMark.gameObject.SetActive(true);
            AvailableMark.sprite = sprite;
        }

        void ApplyData()
        {
            // The setter can run before Awake, so the button and text are looked up here on
            // demand. Awake then finds them set and skips Init, which keeps the click listener
            // from being added twice.
            if (targetButton == null || targetText == null)
            {
                Init();
            }

            // With no candidate, the previous text is left unchanged.
            if (connectionData.RemoteCandidate != null)
            {
                targetText.text = connectionData.RemoteCandidate.BroadcastData.DeviceName;
            }
        }

        void Awake()
        {
            if (targetButton == null || targetText == null)
            {
                Init();
            }
        }

        void Init()
        {
            targetButton = GetComponent<Button>();
            targetText = GetComponentInChildren<Text>();
            targetButton.onClick.AddListener(OnClickCallback);
        }

        void OnClickCallback()
        {
            // The candidate is read at click time, so the listener reports whatever ConnectionData
            // was last assigned.
            OnClick(ConnectionData.RemoteCandidate);
        }

        public class Data
        {
            public RemoteCandidate RemoteCandidate
            {
                get;
                set;
            }
        }
    }
}
