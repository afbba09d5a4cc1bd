// The table tennis scene ("game"), built in code as the scene file would hold it. This part holds
// the systems every other part leans on; the play world, the interface, the LAN layer and the
// surroundings are built by the other GameScene files, in that order.
using AdvancedUI.Localization;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Analitics;
using Ru.Mirefen.AirhockeyVR.Analitics.Utility;
using Ru.Mirefen.AirhockeyVR.Networking;
using Ru.Mirefen.AirhockeyVR.Networking.GameController;
using Ru.Mirefen.PingPongVR;
using Ru.Mirefen.PingPongVR.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>Where the player's head is: the table's player end is at -z, the bot's at +z.</summary>
        public static readonly Vector3 HeadPosition = new Vector3(0f, 1.4f, -2.2f);

        private static Transform head;
        private static GameObject canvas;
        private static Localizator localizator;
        private static GameController gameController;
        private static NetworkGameControllerBehaviour networkGameController;
        private static SoundController soundController;
        private static OVRTouchpadSimpleHelper touchpad;
        private static Menu menu;
        private static MenuDialog dialog;
        private static GameObject menuButtons;

        /// <summary>The head the gaze follows (the rig's centre eye).</summary>
        public static Transform Head()
        {
            return head;
        }

        public static void Build()
        {
            Systems();
            PlayWorld();
            Interface();
            Network();
            Surroundings();
        }

        static partial void PlayWorld();

        static partial void Interface();

        static partial void Network();

        static partial void Surroundings();

        private static void Systems()
        {
            localizator = Localization();
            localizator.gameObject.Add<LocalizatorBridge>(b => b.Localizator = localizator);
            Statistics().Add<ChangeSettingsWatcher>();

            soundController = Obj("SoundController").Add<SoundController>();

            gameController = Obj("GameController").Add<GameController>();

            networkGameController = NetworkControllers();
            networkGameController.SoundController = soundController;

            touchpad = Obj("Touchpad").Add<OVRTouchpadSimpleHelper>();
            Obj("EventSystem").Add<LookInputModule>();

            var rig = Obj("CameraRig");
            var trackingSpace = Obj("TrackingSpace", rig);
            var eye = Obj("CenterEyeAnchor", trackingSpace, HeadPosition);
            eye.tag = "MainCamera";
            eye.Add<Camera>();
            var gaze = eye.Add<GazeTransformHolder>(g => g.GazeTransform = eye.transform);
            eye.Add<PingPongCamera>(c => c.GazeTransformHolder = gaze);
            eye.Add<Ru.Mirefen.Utility.UI.GazeAnalyzer>(a => a.GazeTransformHolder = gaze);
            head = eye.transform;

            canvas = UI("Canvas", null);
            canvas.transform.position = new Vector3(0f, 1.5f, 1f);

            var score = UI("Score", canvas);
            gameController.FirstPlayerText = Label("PlayerScore", score);
            gameController.SecondPlayerText = Label("BotScore", score);
            networkGameController.MyCounter = gameController.FirstPlayerText;
            networkGameController.RivalCounter = gameController.SecondPlayerText;

            Messages(canvas);

            Menus();
        }

        /// <summary>The network game's controller and its motion controller, linked both ways (the air hockey scene's too).</summary>
        internal static NetworkGameControllerBehaviour NetworkControllers()
        {
            var network = Obj("NetworkGameController");
            var motionController = network.Add<NetworkMotionController>();
            var controller = network.Add<NetworkGameControllerBehaviour>(n => n.MotionController = motionController);
            motionController.GameController = controller;
            return controller;
        }

        /// <summary>The Systems object with the localization (the air hockey scene's LAN layer holds it too).</summary>
        internal static Localizator Localization()
        {
            return Obj("Systems").Add<Localizator>(l =>
            {
                l.XmlTextAsset = Resources.Load<TextAsset>("Localization");
                l.DefaultLanguage = "english";
            });
        }

        /// <summary>The analytics watchers of the session, the frame rate and the games.</summary>
        internal static GameObject Statistics()
        {
            var statistics = Obj("Statistics");
            var sessionWatcher = statistics.Add<SessionWatcher>();
            var fpsCounter = statistics.Add<FpsCounter>();
            statistics.Add<GameWatcher>(w =>
            {
                w.SessionWatcher = sessionWatcher;
                w.FpsCounter = fpsCounter;
            });
            return statistics;
        }

        /// <summary>The messages text on the canvas (countdown, win or lose, disconnect), localized.</summary>
        internal static void Messages(GameObject parent)
        {
            var messageText = Label("Messages", parent);
            messageText.gameObject.Add<MessagesController>(m =>
            {
                m.Text = messageText;
                m.LocalizedText = messageText.gameObject.Add<LocalizedText>();
            });
        }

        /// <summary>The main menu's holder with New Game, and the one dialog the menus share.</summary>
        private static void Menus()
        {
            var menuObject = Obj("Menu");
            var dialogController = menuObject.Add<MenuDialogController>();
            menu = menuObject.Add<Menu>(m => m.DialogController = dialogController);

            var dialogObject = UI("Dialog", canvas);
            var back = UI("BackImage", canvas);
            back.Add<Image>();
            var dialogText = Label("Message", dialogObject);
            dialog = dialogObject.Add<MenuDialog>(d =>
            {
                d.MessageLocalizedText = dialogText.gameObject.Add<LocalizedText>();
                d.BackImage = back.Add<UIBackImage>();
            });
            dialog.YesButton = Button("YesButton", dialogObject, "Yes", dialog.ProvokeYesClickEvent);
            dialog.NoButton = Button("NoButton", dialogObject, "No", dialog.ProvokeNoClickEvent);
            dialogController.Dialog = dialog;
            menu.MenuDialog = dialog;
            Wire(dialog.OnYesClick, new UnityAction<MenuDialog>(menu.OnYesClick));
            Wire(dialog.OnNoClick, new UnityAction<MenuDialog>(menu.OnNoClick));
            Wire(dialog.OnCancel, new UnityAction<MenuDialog>(menu.OnCancel));

            menuButtons = UI("MenuButtons", canvas);
            var holder = menuButtons.Add<MenuButtonsHolder>();
            Wire(dialog.OnVisibilityChange, new UnityAction<bool>(holder.OnDialogVisiblityChange));
            Button("NewGameButton", menuButtons, "New Game", menu.ClickOnNewGameButton);

            Wire(touchpad.OnBackButton, new UnityAction<OVRTouchpadSimpleHelper.BackButtonEventData>(dialog.OnBackButton));
            Wire(touchpad.OnBackButton, new UnityAction<OVRTouchpadSimpleHelper.BackButtonEventData>(menu.OnBackButtonTap));
        }
    }
}
