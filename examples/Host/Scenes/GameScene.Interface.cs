// The interface part of the game scene: the palette, the sound controller's sources and the
// background music, the gaze cursor, the menu's control buttons with their drop lists (game type,
// difficulty, other settings, about with its look-scrolled copyright panel), the free-games
// panel, the in-game menu button, the localized captions and the localization test buttons.
// UI below the canvas is laid out in canvas pixels, 500 to the metre.
using AdvancedUI;
using AdvancedUI.Localization;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.IAP.UI;
using Ru.Mirefen.AirhockeyVR.UI;
using Ru.Mirefen.AirhockeyVR.UI.LookScroll;
using Ru.Mirefen.PingPongVR.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using static Host.SceneKit;
using Cursor = Ru.Mirefen.AirhockeyVR.Cursor;

namespace Host
{
    public static partial class GameScene
    {
        private static readonly Vector3 PixelScale = Vector3.one * 0.002f;

        private static Cursor gazeCursor;

        static partial void Interface()
        {
            UiPalette();
            UiSounds();
            UiMusic();
            UiCursor();

            var controls = UI("ControlButtons", canvas);
            controls.transform.localPosition = new Vector3(0f, -0.5f, 0f);
            controls.transform.localScale = PixelScale;
            controls.Add<ControlButtons>();
            UiGameSettings(controls);
            UiDifficulty(controls);
            UiOtherSettings(controls);
            UiAbout(controls);

            UiInfoPanel();
            UiGameMenu();

            Localized(menuButtons.transform.Find("NewGameButton/Text"), "new_game");
            Localized(dialog.YesButton.transform.Find("Text"), "yes");
            Localized(dialog.NoButton.transform.Find("Text"), "no");
            Obj("LocalizationTest").Add<LocalizationTest>();
        }

        /// <summary>The material palette (teal) that colours the panels, backs and the cursor bar.</summary>
        private static void UiPalette()
        {
            var o = Obj("Palette");
            var palette = o.Add<MaterialPalette>(p => p.ColorsXML = Resources.Load<TextAsset>("MaterialPalette"));
            o.Add<MaterialPaletteChoicer>(c =>
            {
                c.Palette = palette;
                c.CurrentPalete = MaterialPalette.Palete.Teal;
            });
        }

        private static void UiSounds()
        {
            var o = soundController.gameObject;
            soundController.MouseOver = UiSource("MouseOver", o, Clip("mouse_over", 0.2f));
            soundController.MouseClick = UiSource("MouseClick", o, Clip("mouse_click", 0.3f));
            soundController.OnPlayerGoal = UiSource("PlayerGoal", o, Clip("player_goal", 1.5f));
            soundController.OnBotBoal = UiSource("BotGoal", o, Clip("bot_goal", 1.5f));
            soundController.Sound = new[] { soundController.MouseOver, soundController.MouseClick, soundController.OnPlayerGoal, soundController.OnBotBoal };
        }

        /// <summary>Background music: menu tracks picked at random, the fight track and the end melodies, each on its source, blended by the mixer's snapshots.</summary>
        private static void UiMusic()
        {
            var o = Obj("BackMusic");
            var mixer = new AudioMixer("BackMusicMixer", "Menu", "Fight", "EndGame");
            var fight = UiSource("FightMusic", o, null);
            fight.loop = true;
            o.Add<BackMusicMixer>(m =>
            {
                m.BackRandomClips = new[] { Clip("menu_track_1", 75f), Clip("menu_track_2", 90f), Clip("menu_track_3", 60f) };
                m.FightClip = Clip("fight", 140f);
                m.WinClip = Clip("win", 7f);
                m.LoseClip = Clip("lose", 6f);
                m.MenuMusicAudioSource = UiSource("MenuMusic", o, null);
                m.FightMusicAudioSource = fight;
                m.EndGameMusicAudioSource = UiSource("EndGameMusic", o, null);
                m.Mixer = mixer;
                m.MenuSnapshot = mixer.FindSnapshot("Menu");
                m.FightSnapshot = mixer.FindSnapshot("Fight");
                m.EndGameSnapShot = mixer.FindSnapshot("EndGame");
            });
        }

        /// <summary>The gaze cursor a metre ahead of the eye, with the bar that fills before a gaze selects.</summary>
        private static void UiCursor()
        {
            var o = UI("Cursor", head.gameObject);
            o.transform.localPosition = Vector3.forward;
            o.transform.localScale = Vector3.one * 0.001f;
            var bar = UI("Bar", o).Add<Image>();
            Colored(bar.gameObject, MaterialPalette.ColorType.Accent);
            gazeCursor = o.Add<Cursor>(c => c.Bar = bar);
        }

        /// <summary>Game type: the list of single player and the two multiplayer kinds; the button's icon shows the chosen one.</summary>
        private static void UiGameSettings(GameObject controls)
        {
            var o = UiControlButton("GameSettingsButton", controls, "game_settings", -300f);
            o.Add<GameTypeIconMap>(m => m.Data = new System.Collections.Generic.List<GameTypeIconMap.MapData>
            {
                new GameTypeIconMap.MapData { TargetGameType = Settings.GameType.SinglePlayer, Sprite = Sprite("icon_singleplayer") },
                new GameTypeIconMap.MapData { TargetGameType = Settings.GameType.MultiPlayer, TargetMultiplayerType = Settings.MultiPlayerType.LAN, Sprite = Sprite("icon_lan") },
                new GameTypeIconMap.MapData { TargetGameType = Settings.GameType.MultiPlayer, TargetMultiplayerType = Settings.MultiPlayerType.WAN, Sprite = Sprite("icon_wan") }
            });
            var drop = UiDropList("GameSettingsDrop", o);
            drop.gameObject.Add<GameSettingsDrop>();
            UiListItem("SinglePlayerItem", drop, "singleplayer", 0).Add<GameTypeListButton>(b => b.TargetGameType = Settings.GameType.SinglePlayer);
            UiListItem("LanGameItem", drop, "lan", 1).Add<GameTypeListButton>(b =>
            {
                b.TargetGameType = Settings.GameType.MultiPlayer;
                b.TargetMultiPlayerGameType = Settings.MultiPlayerType.LAN;
            });
            UiListItem("WanGameItem", drop, "wan", 2).Add<GameTypeListButton>(b =>
            {
                b.TargetGameType = Settings.GameType.MultiPlayer;
                b.TargetMultiPlayerGameType = Settings.MultiPlayerType.WAN;
            });
            var button = o.Add<GameSettingsButton>(b => b.DropList = drop);
            Wire(o.GetComponent<Button>().onClick, button.OnClick);
        }

        /// <summary>Difficulty: a list item per bot level; the button's icon shows the level and the button is off in multiplayer.</summary>
        private static void UiDifficulty(GameObject controls)
        {
            var o = UiControlButton("DifficultyButton", controls, "difficulty", -100f);
            var icons = new System.Collections.Generic.List<DifficultyIconsMap.MapData>();
            var drop = UiDropList("DifficultyDrop", o);
            drop.gameObject.Add<DifficultyDrop>();
            var levels = new[] { BotLevelController.Level.Begginer, BotLevelController.Level.Easy, BotLevelController.Level.Medium, BotLevelController.Level.Veteran, BotLevelController.Level.Godlike };
            for (var i = 0; i < levels.Length; i++)
            {
                var level = levels[i];
                var key = level.ToString().ToLower();
                icons.Add(new DifficultyIconsMap.MapData { Level = level, Sprite = Sprite("icon_" + key) });
                UiListItem(level + "Item", drop, key, i).Add<DifficultyListButton>(b => b.Level = level);
            }
            o.Add<DifficultyIconsMap>(m => m.Data = icons);
            var button = o.Add<DifficultyButton>(b => b.DropList = drop);
            Wire(o.GetComponent<Button>().onClick, button.OnClick);
        }

        /// <summary>Other settings: buttons that cycle sound, music, language, graphics quality, game type and multiplayer type.</summary>
        private static void UiOtherSettings(GameObject controls)
        {
            var o = UiControlButton("OtherSettingsButton", controls, "other_settings", 100f);
            o.Add<OtherSettingsButton>();
            var drop = UiDropList("OtherSettingsDrop", o);
            drop.gameObject.Add<OtherSettingsDrop>();
            UiVariants<SoundButton>("SoundButton", drop, 0, "sound_on", "True", "sound_off", "False");
            UiVariants<MusicButton>("MusicButton", drop, 1, "music_on", "True", "music_off", "False");
            UiVariants<LanguageButton>("LanguageButton", drop, 2, "english", "english", "russian", "russian");
            UiVariants<GraphicsQualityButton>("GraphicsQualityButton", drop, 3, "graphics_low", "Low", "graphics_high", "High");
            UiVariants<GameTypeItemButton>("GameTypeItemButton", drop, 4, "singleplayer", "SinglePlayer", "multiplayer", "MultiPlayer");
            var multiPlayerType = UiVariants<MultiPlayerTypeItemButton>("MultiPlayerTypeItemButton", drop, 5, "lan", "LAN", "wan", "WAN");
            multiPlayerType.Disabler = multiPlayerType.gameObject.Add<CanvasGroupDisabler>();
        }

        /// <summary>About: a click opens the copyright panel above the button, whose text scrolls as the gaze looks up or down over it; leaving the button (and the panel on it) closes it.</summary>
        private static void UiAbout(GameObject controls)
        {
            var o = UiControlButton("AboutButton", controls, "about", 300f);
            var panel = UI("CopyrightCanvas", o);
            panel.transform.localPosition = new Vector3(0f, 250f, 0f);
            panel.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 300f);
            Colored(panel.Add<Image>().gameObject, MaterialPalette.ColorType.DarkPrimary);
            var copyright = panel.Add<CopyrightCanvas>();
            panel.Add<FadingAppearance>(f => f.Speed = 2f);
            var scroll = panel.Add<ScrollRect>();
            var viewport = UI("Viewport", panel);
            viewport.transform.localPosition = new Vector3(0f, 150f, 0f);
            viewport.GetComponent<RectTransform>().sizeDelta = new Vector2(360f, 300f);
            var lookViewport = viewport.Add<LookScrollViewport>();
            Localized(Label("Content", viewport).transform, "copyright");
            var indicator = UI("ScrollIndicator", panel);
            indicator.transform.localPosition = new Vector3(190f, 0f, 0f);
            indicator.Add<Image>();
            panel.Add<LookScrollView>(v =>
            {
                v.TargetScrollRect = scroll;
                v.Indicator = indicator.GetComponent<RectTransform>();
                v.LookScrollViewport = lookViewport;
            });
            panel.SetActive(false);
            o.Add<AboutButton>(a => a.Copyright = copyright);
            o.Add<GazeActivator>();
        }

        /// <summary>The free-games panel: the game type and the free games left, shown while the app is not bought.</summary>
        private static void UiInfoPanel()
        {
            var o = UI("InfoPanel", canvas);
            o.transform.localPosition = new Vector3(0f, 0.45f, 0f);
            o.transform.localScale = PixelScale;
            Colored(o.Add<Image>().gameObject, MaterialPalette.ColorType.Primary);
            var first = Label("FirstLine", o);
            first.transform.localPosition = new Vector3(0f, 15f, 0f);
            var second = Label("SecondLine", o);
            second.transform.localPosition = new Vector3(0f, -15f, 0f);
            o.Add<GameAvailabilityInformation>(g =>
            {
                g.FirstLine = first;
                g.SecondLine = second;
            });
            o.Add<FadingAppearance>(f => f.Speed = 2f);
        }

        /// <summary>The in-game menu button: a click opens its list and pauses the game, another closes it and resumes.
        /// The button and its list area share one entered state, which lights the button.</summary>
        private static void UiGameMenu()
        {
            var o = UI("GameMenuButton", canvas);
            o.transform.localPosition = new Vector3(0.9f, 0.6f, 0f);
            o.transform.localScale = PixelScale;
            var image = o.Add<Image>();
            var click = o.Add<Button>();
            Localized(Label("Caption", o).transform, "game_menu");
            var tweener = o.Add<ControlButtonTweener>(t => t.TargetImage = image);
            var state = o.Add<IEnterStateImpl>();
            Wire(state.OnEnter, tweener.OnEnter);
            Wire(state.OnEnter, soundController.PlayMouseOver);
            Wire(state.OnExit, tweener.OnExit);
            OnPointer(o, state.OnListButtonEnter, state.OnListButtonExit);
            o.Add<CursorController>(c => c.Cursor = gazeCursor);

            var drop = UiDropList("GameMenuDrop", o);
            var zone = drop.GetComponent<UIZone>();
            Wire(zone.OnEnter, state.OnListButtonEnter);
            Wire(zone.OnExit, state.OnListButtonExit);
            var gameMenu = o.Add<GameMenuButton>(b =>
            {
                b.DropList = drop;
                b.GameController = gameController;
            });
            Wire(click.onClick, gameMenu.OnClick);
            Wire(click.onClick, soundController.PlayMouseClick);
            Wire(UiListItem("ResumeGameItem", drop, "resume_game", 0).GetComponent<Button>().onClick, gameMenu.OnClick);
            var stop = UiListItem("StopGameItem", drop, "stop_game", 1).GetComponent<Button>();
            Wire(stop.onClick, drop.Close);
            Wire(stop.onClick, gameController.StopGame);
        }

        /// <summary>A menu control button: its icon lights and its caption fades in while the gaze is on it or its list, and the list opens.</summary>
        private static GameObject UiControlButton(string name, GameObject controls, string captionKey, float x)
        {
            var o = UI(name, controls);
            o.transform.localPosition = new Vector3(x, 0f, 0f);
            var image = o.Add<Image>();
            var click = o.Add<Button>();
            o.Add<CanvasGroup>();
            var caption = Label("Caption", o);
            caption.transform.localPosition = new Vector3(0f, -60f, 0f);
            caption.gameObject.Add<FadingText>(f => f.Speed = 2f);
            Localized(caption.transform, captionKey);
            var back = UI("Back", o);
            Colored(back.Add<Image>().gameObject, MaterialPalette.ColorType.LightPrimary);
            var menuButton = o.Add<MenuButton>(m =>
            {
                m.CaptionText = caption;
                m.UiBackImage = back.Add<UIBackImage>();
            });
            var tweener = o.Add<ControlButtonTweener>(t => t.TargetImage = image);
            o.Add<CursorController>(c => c.Cursor = gazeCursor);
            var pointer = o.Add<PointnerEnterExitController>();
            Wire(pointer.OnEnter, menuButton.OnPointerEnter);
            Wire(pointer.OnEnter, tweener.OnEnter);
            Wire(pointer.OnEnter, soundController.PlayMouseOver);
            Wire(pointer.OnExit, menuButton.OnPointerExit);
            Wire(pointer.OnExit, tweener.OnExit);
            Wire(click.onClick, soundController.PlayMouseClick);
            return o;
        }

        /// <summary>A drop list above its button: its items stack upwards and open one by one; its area is a zone whose pointer state counts as the button's.</summary>
        private static AnimatedVerticalLayout UiDropList(string name, GameObject button)
        {
            var o = UI(name, button);
            o.transform.localPosition = new Vector3(0f, 80f, 0f);
            o.Add<VerticalLayoutGroup>();
            o.Add<UIZone>();
            var pointer = o.Add<PointnerEnterExitController>();
            var buttonPointer = button.GetComponent<PointnerEnterExitController>();
            if (buttonPointer != null)
            {
                buttonPointer.RelativeControllers = new[] { pointer };
            }
            var menuButton = button.GetComponent<MenuButton>();
            var list = o.Add<AnimatedVerticalLayout>(l => l.Speed = 0.15f);
            if (menuButton != null)
            {
                menuButton.DropList = list;
            }
            return list;
        }

        /// <summary>A list item: fades in and out with its list, lights while the gaze is on it, and selects by gaze.</summary>
        private static GameObject UiListItem(string name, AnimatedVerticalLayout drop, string key, int index)
        {
            var o = UI(name, drop.gameObject);
            o.transform.localPosition = new Vector3(0f, 50f * index, 0f);
            o.Add<CanvasGroup>();
            var click = o.Add<Button>();
            UI("Icon", o).Add<Image>();
            Localized(Label("Text", o).transform, key);
            var item = o.Add<ListItemButton>(b =>
            {
                b.Speed = 4f;
                b.HighlightedCaptionTextColor = b.HighlightedIconColor = new Color(1f, 0.843f, 0.251f, 1f);
                b.SelectedCaptionTextColor = b.SelectedIconColor = new Color(0.392f, 1f, 0.855f, 1f);
            });
            o.Add<CursorController>(c => c.Cursor = gazeCursor);
            o.Add<GazeActivator>();
            OnPointer(o, item.OnPointerEnter, item.OnPointerExit);
            OnPointer(o, soundController.PlayMouseOver, null);
            Wire(click.onClick, soundController.PlayMouseClick);
            return o;
        }

        /// <summary>A list item that cycles through two variants (localization key, icon, setting value).</summary>
        private static T UiVariants<T>(string name, AnimatedVerticalLayout drop, int index, string key1, string value1, string key2, string value2) where T : MultiVariativeListItemButton
        {
            var o = UiListItem(name, drop, key1, index);
            o.Add<VariationsContainer>(v => v.Variants = new[]
            {
                new VariationsContainer.Variant { Text = key1, MetaData = value1, Icon = Sprite("icon_" + key1) },
                new VariationsContainer.Variant { Text = key2, MetaData = value2, Icon = Sprite("icon_" + key2) }
            });
            return o.Add<T>(b => b.UseAsLocaleKey = true);
        }

        private static AudioSource UiSource(string name, GameObject parent, AudioClip clip)
        {
            var source = Audio(Obj(name, parent));
            source.clip = clip;
            return source;
        }

        private static void Localized(Transform text, string key)
        {
            text.gameObject.Add<LocalizedText>(t => t.Key = key);
        }

        private static void Colored(GameObject o, MaterialPalette.ColorType type)
        {
            o.Add<MaterialColorBehavior>(b => b.ColorType = type);
        }
    }
}
