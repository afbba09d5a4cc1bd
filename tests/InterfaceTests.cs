// Menus, settings, text, sound, statistics and purchase through the game scene as the
// host builds it, driven by host commands as a player would.
using System.IO;
using System.Linq;
using AdvancedUI;
using Ru.Mirefen.AirhockeyVR;
using Ru.Mirefen.AirhockeyVR.Game;
using Ru.Mirefen.AirhockeyVR.IAP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Cursor = Ru.Mirefen.AirhockeyVR.Cursor;

namespace Tests
{
    /// <summary>
    /// Each test builds the game scene in this process through Scene and drives it with host
    /// commands: waits, gaze enter and exit, clicks and method calls. Assertions read the printed
    /// lines, or read the scene's objects and static settings directly.
    /// </summary>
    public class InterfaceTests
    {
        /// <summary>
        /// Waits 0.5 s, puts the gaze on the settings button, then allows 1.5 s for its drop list
        /// to finish opening (at 0.1 s its items are still fading in). The gaze stays on the list,
        /// so a later exit closes it. The trailing line break lets more commands be appended.
        /// </summary>
        private const string OpenSettings = "wait 0.5\nenter OtherSettingsButton\nwait 1.5\n";

        /// <summary>
        /// Drop-list items fade through their CanvasGroup alpha, which the hover and menu tests
        /// read.
        /// </summary>
        private static float ItemAlpha(string name)
        {
            return Scene.Get<CanvasGroup>(name).alpha;
        }

        private static string TextOf(string name)
        {
            return Scene.Get<Text>(name).text;
        }

        /// <summary>The data of each analytics event of that name the scene printed.</summary>
        private static string[] Events(Scene scene, string name)
        {
            // Matches lines of the form analytics: name {…}. The space and brace after the name
            // keep out events whose names only begin the same. Each result keeps its braces, for
            // example {newValue: False}.
            return scene.Lines.Where(l => l.StartsWith("analytics: " + name + " {")).Select(l => l.Substring(l.IndexOf('{'))).ToArray();
        }

        /// <summary>Five games stopped from the pause dialog.</summary>
        private static string FiveGames()
        {
            // Each round starts a game, gives it 4.5 s, opens the pause dialog with back, stops
            // with Yes and waits 0.5 s. Five rounds use up the five free games the purchase test
            // starts with.
            return string.Concat(Enumerable.Repeat("click NewGameButton\nwait 4.5\nback\nclick YesButton\nwait 0.5\n", 5));
        }

        [Fact]
        public void SettingsButtonsCycleAndKeepTheirValuesInTheNextRun()
        {
            var kept = Path.GetTempFileName();
            using (var scene = new Scene())
            {
                // Opens the difficulty list and clicks Veteran before the settings open; then
                // every settings button is clicked once, language last.
                scene.Run("wait 0.5\nenter DifficultyButton\nwait 1.5\nclick VeteranItem\nexit\n" + OpenSettings +
                          "click SoundButton\nclick MusicButton\nclick GraphicsQualityButton\nclick GameTypeItemButton\nclick MultiPlayerTypeItemButton\nclick LanguageButton\nwait 0.5");
                // Printed searches every line since the start. Texts printed in English before the
                // language click therefore still match, while the sound text matches in the
                // Russian it was reprinted in after the switch.
                Assert.True(scene.Printed("SoundButton/Text: Звук: выкл."));
                Assert.True(scene.Printed("GraphicsQualityButton/Text: Graphics: high"));
                Assert.True(scene.Printed("GameTypeItemButton/Text: Multiplayer"));
                Assert.True(scene.Printed("MultiPlayerTypeItemButton/Text: Internet"));
                Assert.True(scene.Printed("LanguageButton/Text: Русский"));
                Assert.Equal("icon_veteran", Scene.Get<Image>("DifficultyButton").sprite.name);
                Assert.Equal("icon_wan", Scene.Get<Image>("GameSettingsButton").sprite.name);
                // The prefs are copied before the scene is disposed, and the second scene is
                // started on the copy.
                File.Copy(scene.PrefsPath, kept, true);
            }
            using (var scene = new Scene(prefsPath: kept))
            {
                // Both drop lists are opened before their texts are read. Every text is in Russian
                // from the start, as the language came back from the file.
                scene.Run(OpenSettings + "exit\nenter GameSettingsButton\nwait 1");
                Assert.Equal("Звук: выкл.", TextOf("SoundButton/Text"));
                Assert.Equal("Музыка: выкл.", TextOf("MusicButton/Text"));
                Assert.Equal("Графика: высокая", TextOf("GraphicsQualityButton/Text"));
                Assert.Equal("Интернет", TextOf("MultiPlayerTypeItemButton/Text"));
                Assert.Equal("Настройки", TextOf("OtherSettingsButton/Caption"));
                // The stored game type selects the WAN item and deselects single player. The
                // difficulty icon and the static bot level come back as Veteran.
                Assert.True(Scene.Get<ListItemButton>("WanGameItem").IsSelected);
                Assert.False(Scene.Get<ListItemButton>("SinglePlayerItem").IsSelected);
                Assert.Equal("icon_veteran", Scene.Get<Image>("DifficultyButton").sprite.name);
                Assert.Equal(BotLevelController.Level.Veteran, Settings.CurrentBotLevel);
            }
        }

        [Fact]
        public void HoverOpensTheDropListItemByItemAndLeavingClosesIt()
        {
            using (var scene = new Scene())
            {
                // 0.1 s after entering, the list is still opening: the first item is partly faded
                // in, a later one not at all, and the caption is fading in.
                scene.Run("wait 0.5\nenter OtherSettingsButton\nwait 0.1");
                var caption = Scene.Get<Text>("OtherSettingsButton/Caption");
                Assert.InRange(ItemAlpha("SoundButton"), 0.01f, 0.99f);
                Assert.Equal(0f, ItemAlpha("MultiPlayerTypeItemButton"));
                Assert.InRange(caption.color.a, 0.01f, 0.99f);

                scene.Run("wait 1.5");
                Assert.Equal(1f, ItemAlpha("SoundButton"));
                // Once the list is fully open, the first item is at 1 while
                // MultiPlayerTypeItemButton holds between 0.3 and 0.45.
                Assert.InRange(ItemAlpha("MultiPlayerTypeItemButton"), 0.3f, 0.45f);
                Assert.Equal(1f, caption.color.a);
                Assert.Equal(1f, Scene.Get<Image>("OtherSettingsButton/Back").canvasRenderer.GetAlpha());

                // Leaving does not close the list at once: 0.1 s later it is still active and the
                // first item is still opaque.
                scene.Run("exit\nwait 0.1");
                Assert.True(Scene.Find("OtherSettingsDrop").activeSelf);
                Assert.Equal(1f, ItemAlpha("SoundButton"));
                // After another 1.5 s, the list is deactivated and the caption has faded out, to
                // three decimals.
                scene.Run("wait 1.5");
                Assert.False(Scene.Find("OtherSettingsDrop").activeSelf);
                Assert.Equal(0f, caption.color.a, 3);
            }
        }

        [Fact]
        public void GazeWaitsThenFillsTheCursorAndSelects()
        {
            using (var scene = new Scene())
            {
                // After the 2 s of OpenSettings, the gaze moves onto SoundButton; 0.5 s later the
                // cursor shows but its bar is still empty.
                scene.Run(OpenSettings + "enter SoundButton\nwait 0.5");
                var cursor = Scene.Get<Cursor>("Cursor");
                Assert.True(cursor.Visibility);
                Assert.Equal(0f, cursor.Bar.fillAmount);
                // After one second on the button, the bar is filling but nothing is selected yet.
                scene.Run("wait 0.5");
                Assert.InRange(cursor.Bar.fillAmount, 0.05f, 0.95f);
                Assert.False(LookInputModule.singleton.IsLookSelected);
                // At 2.5 s the look input module reports the selection and the bar is back at 0.
                scene.Run("wait 1.5");
                Assert.True(LookInputModule.singleton.IsLookSelected);
                Assert.Equal(0f, cursor.Bar.fillAmount);

                // Leaving hides the cursor and clears the look selection.
                scene.Run("exit");
                Assert.False(cursor.Visibility);
                Assert.False(LookInputModule.singleton.IsLookSelected);
            }
        }

        [Fact]
        public void SubmitCancelsTheFill()
        {
            using (var scene = new Scene())
            {
                // The submit comes one second into the gaze, while the bar fills. Two seconds
                // later, past the point where a plain gaze selects, the bar is empty and no look
                // selection has been made.
                scene.Run(OpenSettings + "enter MusicButton\nwait 1\nsubmit\nwait 2");
                Assert.Equal(0f, Scene.Get<Cursor>("Cursor").Bar.fillAmount);
                Assert.False(LookInputModule.singleton.IsLookSelected);
            }
        }

        /// <summary>The in-game menu's button and list area share one entered state: the button stays lit over its list.</summary>
        [Fact]
        public void NestedControlsShareTheirPointerState()
        {
            using (var scene = new Scene())
            {
                // The button's image is taken before any wait; 0.5 s in, it rests at half alpha.
                var image = Scene.Get<Image>("GameMenuButton");
                scene.Run("wait 0.5");
                Assert.Equal(0.5f, image.color.a, 2);
                // Moving the gaze from the button onto its drop list keeps the button lit.
                // Assert.Single shows the hover sound played only once for both.
                scene.Run("enter GameMenuButton\nwait 1\nenter GameMenuDrop\nwait 1");
                Assert.Equal(1f, image.color.a, 2);
                Assert.Single(scene.Lines, l => l == "sound mouse_over on MouseOver");
                // Leaving the pair dims the button back to 0.5.
                scene.Run("exit\nwait 1");
                Assert.Equal(0.5f, image.color.a, 2);
            }
        }

        /// <summary>The in-game menu button: it opens its list and pauses; Resume closes it and resumes, Stop ends the game.</summary>
        [Fact]
        public void GameMenuButtonOpensItsListAndPauses()
        {
            using (var scene = new Scene())
            {
                // 4.5 s after NewGame the game is running. Opening the menu pauses it, and a
                // second later the Stop item is at full alpha.
                scene.Run("wait 0.5\nclick NewGameButton\nwait 4.5\nclick GameMenuButton\nwait 1");
                Assert.Equal(GameStatus.Pause, GameController.Instance.CurrentStatus);
                Assert.Equal(1f, ItemAlpha("StopGameItem"));
                // Resume closes the list and returns to play. Stop then ends in the menu state
                // with the new-game button shown again.
                scene.Run("click ResumeGameItem\nwait 1");
                Assert.Equal(GameStatus.Game, GameController.Instance.CurrentStatus);
                Assert.False(Scene.Find("GameMenuDrop").activeSelf);
                scene.Run("click GameMenuButton\nwait 1\nclick StopGameItem\nwait 1");
                Assert.Equal(GameStatus.Menu, GameController.Instance.CurrentStatus);
                Assert.False(Scene.Find("GameMenuDrop").activeSelf);
                Assert.True(Scene.Find("NewGameButton").activeInHierarchy);
            }
        }

        [Fact]
        public void RussianRelocalizesTheTextsOnScreen()
        {
            using (var scene = new Scene())
            {
                // One click on the language button, from English, switches to Russian and reprints
                // every text on screen, including the info panel's label and value.
                scene.Run(OpenSettings + "click LanguageButton");
                Assert.True(scene.Printed("text Canvas/ControlButtons/DifficultyButton/Caption: Сложность"));
                Assert.True(scene.Printed("text Canvas/MenuButtons/NewGameButton/Text: Новая игра"));
                Assert.True(scene.Printed("text Canvas/InfoPanel/FirstLine: Тип игры : Одиночная игра"));
                Assert.Equal("russian", Settings.CurrentLanguage);
            }
        }

        /// <summary>A key the data lacks, a stored language it lacks, and a word lacking a translation: an error, and empty texts.</summary>
        [Theory]
        [InlineData("", "call AboutButton/Caption LocalizedText.Init no_such_key", "Error: Key no_such_key doesn't exist!", "AboutButton/Caption", "", null)]
        [InlineData("current_language_key\tgerman", "wait 0.1", "Error: Language german doesn't exist!", "InfoPanel/FirstLine", " : ", null)]
        [InlineData("", "click russian\nwait 0.1", "Error: Language russian doesn't exist!", "AboutButton/Caption", "", "Об игре")]
        public void LocalizationMissesLogAnErrorAndShowEmpty(string prefs, string command, string error, string text, string shown, string lacking)
        {
            // PrefsFile turns the prefs text into a file. Localization.xml is named, with its
            // lacking word, only in the third case; the other two pass no data file.
            using (var scene = new Scene(prefsPath: Scene.PrefsFile(prefs), dataFile: lacking == null ? null : "Localization.xml", lacking: lacking))
            {
                // The first case calls LocalizedText.Init with an unknown key on the About
                // caption. The second only waits, as the stored language is met when the scene
                // starts. The third clicks the russian test button.
                scene.Run(command);
                Assert.True(scene.Printed(error));
                // The info panel's first line joins two looked-up texts with a colon between
                // spaces, so with both empty it shows only that separator.
                Assert.Equal(shown, TextOf(text));
            }
        }

        [Fact]
        public void LocalizationTestButtonsSwitchTheLanguage()
        {
            using (var scene = new Scene())
            {
                // The russian and english objects are test buttons; each click relocalizes the
                // About caption within 0.1 s.
                scene.Run("click russian\nwait 0.1");
                Assert.Equal("Об игре", TextOf("AboutButton/Caption"));
                scene.Run("click english\nwait 0.1");
                Assert.Equal("About", TextOf("AboutButton/Caption"));
            }
        }

        [Fact]
        public void FiveFreeGamesThenTheBuyOfferAndYesBuys()
        {
            using (var scene = new Scene())
            {
                // 0.1 s after start, the panel shows all five free games.
                scene.Run("wait 0.1");
                Assert.Equal("Free games left : <color=red>5</color>", TextOf("InfoPanel/SecondLine"));
                // After the five rounds none are left, and the game is back in the menu.
                scene.Run(FiveGames());
                Assert.Equal("Free games left : <color=red>0</color>", TextOf("InfoPanel/SecondLine"));
                Assert.Equal(GameStatus.Menu, GameController.Instance.CurrentStatus);

                // A sixth NewGame does not start: the status stays Menu and the dialog offers the
                // full game.
                scene.Run("click NewGameButton\nwait 0.5");
                Assert.Equal(GameStatus.Menu, GameController.Instance.CurrentStatus);
                Assert.Equal("The free games are over. Buy the full game?", TextOf("Dialog/Message"));
                // Yes completes the purchase. 1.5 s later the info panel is hidden, and NewGame
                // now reaches GameStarting.
                scene.Run("click YesButton\nwait 1.5");
                Assert.True(PurchasesStorage.IsAppPurchased);
                Assert.False(Scene.Find("InfoPanel").activeSelf);

                scene.Run("click NewGameButton\nwait 0.5");
                Assert.Equal(GameStatus.GameStarting, GameController.Instance.CurrentStatus);
            }
        }

        /// <summary>Each game type counts its own free games, and the panel shows the current type's.</summary>
        [Theory]
        [InlineData("SinglePlayerItem", "Type of game : Single player", 2)]
        [InlineData("LanGameItem", "Type of game : Multiplayer", 0)]
        public void FreeGamesAreCountedPerGameType(string item, string firstLine, int left)
        {
            using (var scene = new Scene())
            {
                // The static counters are set before the clicks. The shown numbers fit left = 5 −
                // count: 5 − 3 = 2 for single player, and 5 − 5 = 0 for the LAN type.
                FreeGameInfo.SinglePlayerCount = 3;
                FreeGameInfo.MultiPlayerCount = 5;
                scene.Run("wait 0.5\nenter GameSettingsButton\nwait 1\nclick " + item + "\nwait 0.1");
                Assert.Equal(firstLine, TextOf("InfoPanel/FirstLine"));
                Assert.Equal("Free games left : <color=red>" + left + "</color>", TextOf("InfoPanel/SecondLine"));
                // Availability follows the same number: true only where games are left.
                Assert.Equal(left > 0, FreeGameInfo.AvailableForCurrentGameType());
            }
        }

        [Fact]
        public void SoundAndMusicFollowTheSettingsAndTheGame()
        {
            using (var scene = new Scene())
            {
                var mixer = Scene.Get<BackMusicMixer>("BackMusic");
                // 1.5 s in, exactly one menu track has started on the MenuMusic source.
                scene.Run("wait 1.5");
                var first = scene.Lines.Single(l => l.EndsWith(" on MenuMusic"));
                // 92 s later, a second and different MenuMusic line has been printed, so the menu
                // music went on to another track.
                scene.Run("wait 92");
                var tracks = scene.Lines.Where(l => l.EndsWith(" on MenuMusic")).ToList();
                Assert.Equal(2, tracks.Count);
                Assert.NotEqual(first, tracks[1]);

                // With sound off, the hover sound still prints but is marked muted. With music
                // off, all three music sources are muted. Clicking both buttons again unmutes
                // them.
                scene.Run(OpenSettings + "click SoundButton\nclick MusicButton\nexit\nenter AboutButton");
                Assert.True(scene.Printed("sound mouse_over on MouseOver (muted)"));
                Assert.True(mixer.MenuMusicAudioSource.mute && mixer.FightMusicAudioSource.mute && mixer.EndGameMusicAudioSource.mute);
                scene.Run("exit\n" + OpenSettings + "click SoundButton\nclick MusicButton\nexit");
                Assert.False(mixer.MenuMusicAudioSource.mute);

                // A new game switches to the fight track and the mixer's Fight snapshot.
                scene.Run("click NewGameButton\nwait 4.5");
                Assert.True(scene.Printed("sound fight on FightMusic"));
                Assert.Equal("Fight", mixer.Mixer.currentSnapshot.name);
                // Seven OnGoal calls for Player2 end the game; 2.5 s later the win track plays and
                // the snapshot is EndGame.
                scene.Run(string.Concat(Enumerable.Repeat("call GameController GameController.OnGoal Player2\n", 7)) + "wait 2.5");
                Assert.True(scene.Printed("sound win on EndGameMusic"));
                Assert.Equal("EndGame", mixer.Mixer.currentSnapshot.name);
            }
        }

        [Fact]
        public void AboutOpensTheCopyrightAndLeavingClosesIt()
        {
            using (var scene = new Scene())
            {
                scene.Run("wait 0.5\nenter AboutButton\nclick AboutButton\nwait 0.1");
                Assert.True(Scene.Find("CopyrightCanvas").activeSelf);
                Assert.True(scene.Printed("text Canvas/ControlButtons/AboutButton/CopyrightCanvas/Viewport/Content: Table tennis VR."));
                // Moving the gaze from the button into the panel's Viewport keeps the panel open.
                scene.Run("enter Viewport\nwait 0.5");
                Assert.True(Scene.Find("CopyrightCanvas").activeSelf);
                // Leaving the viewport closes the panel within a second.
                scene.Run("exit\nwait 1");
                Assert.False(Scene.Find("CopyrightCanvas").activeSelf);
            }
        }

        [Fact]
        public void PaletteColoursReachTheUiAndPanelsFade()
        {
            using (var scene = new Scene())
            {
                // The info panel takes its colour from the hex string directly, and the cursor bar
                // from the palette's teal accent.
                scene.Run("wait 0.1");
                Color teal;
                ColorUtility.TryParseHtmlString("#009688", out teal);
                Assert.Equal(teal, Scene.Get<Image>("InfoPanel").color);
                Assert.Equal(Scene.Get<MaterialPalette>("Palette").GetColor(MaterialPalette.Palete.Teal, MaterialPalette.ColorType.Accent), Scene.Get<Image>("Cursor/Bar").color);

                // The panel is opened and then left. 0.25 s later it is still active, in the
                // palette's dark primary teal and partly faded; a second later it is off at alpha
                // 0.
                scene.Run("wait 0.5\nenter AboutButton\nclick AboutButton\nwait 0.1\nexit\nwait 0.25");
                var panel = Scene.Get<Image>("CopyrightCanvas");
                Assert.True(panel.gameObject.activeSelf);
                Assert.Equal(Scene.Get<MaterialPalette>("Palette").GetColor(MaterialPalette.Palete.Teal, MaterialPalette.ColorType.DarkPrimary), panel.color);
                Assert.InRange(panel.canvasRenderer.GetAlpha(), 0.01f, 0.99f);
                scene.Run("wait 1");
                Assert.False(panel.gameObject.activeSelf);
                Assert.Equal(0f, panel.canvasRenderer.GetAlpha());

                // Opened again, the panel fades in: partial at 0.25 s, fully opaque by 1.25 s.
                scene.Run("enter AboutButton\nclick AboutButton\nwait 0.25");
                Assert.InRange(panel.canvasRenderer.GetAlpha(), 0.01f, 0.99f);
                scene.Run("wait 1");
                Assert.Equal(1f, panel.canvasRenderer.GetAlpha());
            }

            // A palette without an accent shade gives white for it.
            using (var scene = new Scene(dataFile: "MaterialPalette.xml", lacking: "#64FFDA").Run("wait 0.1"))
            {
                // The removed shade leads to no printed exception while the scene starts.
                Assert.DoesNotContain(scene.Lines, l => l.StartsWith("Exception: "));
                Assert.Equal(Color.white, Scene.Get<Image>("Cursor/Bar").color);
            }
        }

        [Fact]
        public void LookingDownOverTheCopyrightScrollsIt()
        {
            using (var scene = new Scene())
            {
                // The gaze enters the viewport and is held on a low point, y = 1.35. 1.5 s later
                // the scroll has left its end and sits between 0.1 and 0.9.
                scene.Run("wait 0.5\nenter AboutButton\nclick AboutButton\nenter Viewport\nlook 0.6 1.35 1\nwait 1.5");
                var scroll = Scene.Get<ScrollRect>("CopyrightCanvas");
                var indicator = Scene.Find("ScrollIndicator").GetComponent<RectTransform>();
                Assert.InRange(scroll.verticalNormalizedPosition, 0.1f, 0.9f);
                var low = indicator.anchoredPosition.y;
                // Looking higher, at y = 1.75, scrolls back above 0.6 and raises the indicator
                // with it.
                scene.Run("look 0.6 1.75 1\nwait 0.5");
                Assert.True(scroll.verticalNormalizedPosition > 0.6f);
                Assert.True(indicator.anchoredPosition.y > low);
                // A middle height, y = 1.52, leaves the position above 0.6.
                scene.Run("look 0.6 1.52 1\nwait 0.5");
                Assert.True(scroll.verticalNormalizedPosition > 0.6f);
            }
        }

        [Fact]
        public void StatisticsReachTheAnalytics()
        {
            using (var scene = new Scene())
            {
                // The sound toggle, a focus loss and return, and a six-second game stopped from
                // the pause dialog each leave their analytics events.
                scene.Run(OpenSettings + "click SoundButton\nexit\nfocus false\nfocus true\nclick NewGameButton\nwait 6\nback\nclick YesButton");
                // Exactly one open event, whose only field is a whole-number openTime.
                Assert.Matches(@"^\{openTime: \d+\}$", Assert.Single(Events(scene, "openAppEvent")));
                Assert.Equal(new[] { "{newValue: False}" }, Events(scene, "onSoundOnChange"));
                // Exactly one session event, carrying the GearVR platform.
                Assert.Contains("platform: GearVR", Assert.Single(Events(scene, "session")));
                var result = Assert.Single(Events(scene, "gameResult"));
                // One game result, with the Begginer level and zero counts. Its averageFPS is
                // parsed with the invariant culture and must lie between 58 and 62, and its
                // duration is in whole seconds.
                Assert.Contains("difficulty: Begginer, playerCount: 0, rivalCount: 0, averageFPS: ", result);
                var fps = System.Text.RegularExpressions.Regex.Match(result, @"averageFPS: ([\d.]+) FPS").Groups[1].Value;
                Assert.InRange(float.Parse(fps, System.Globalization.CultureInfo.InvariantCulture), 58f, 62f);
                Assert.Matches(@"duration: \d+ s\}$", result);
            }
        }

        /// <summary>Enum settings raise their change event only on a change of value; sound and music on every assignment.</summary>
        [Theory]
        [InlineData("wait 0.5\nenter GameSettingsButton\nwait 1\nclick LanGameItem\nclick LanGameItem", "onChangeGameType", 1)]
        [InlineData(OpenSettings + "click MusicButton\nclick MusicButton", "onMusicOnChange", 2)]
        public void SettingsChangeEventsFireOnlyOnChange(string script, string eventName, int count)
        {
            using (var scene = new Scene())
            {
                // Clicking the LAN item twice sets the same value again, so only one game-type
                // event is raised. Each music click toggles music, so two music events are raised.
                scene.Run(script);
                Assert.Equal(count, Events(scene, eventName).Length);
            }
        }
    }
}
