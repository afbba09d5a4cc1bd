// LAN multiplayer: two or three host processes of the game scene, each a player on its own
// loopback address, find each other, agree on a game and play it over the transport stand-in's UDP.
// Each process runs paced to the wall clock (the lobby's timeouts are in real seconds) and is driven
// command by command, so every step waits only as long as the players need. Branches that need no
// other player run in this process.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.HostProcess;

namespace Tests
{
    public class NetworkTests
    {
        private const string Addresses = "127.0.0.2,127.0.0.3,127.0.0.4";

        [Fact]
        public void SearchDialogListsTheDevicesFoundByNameAndDropsOneThatStopsBroadcasting()
        {
            using (var a = Player("PlayerA", "127.0.0.2", ""))
            using (var b = Player("PlayerB", "127.0.0.3"))
            {
                // A chooses the LAN game in the game settings first (B chose it in an earlier session).
                Do((a, "enter GameSettingsButton\nwait 1\nclick LanGameItem\nexit"), (b, "wait 1"));
                Do((a, "click FindPlayersButton\nshow PlayersNotFound"), (b, "click FindPlayersButton"));
                Assert.True(a.Saw("show Canvas/SearchPlayersDialog/PlayersNotFound: active"));

                Until(() => a.Saw("CandidateButton(Clone)/Text: PlayerB") && b.Saw("CandidateButton(Clone)/Text: PlayerA"), a, b);
                // Each reads the other's broadcast as it was sent, not padded with the rest of its buffer.
                Assert.False(a.Saw("\0") || b.Saw("\0"));
                Do((a, "show PlayersNotFound"));
                Assert.True(a.Saw("show Canvas/SearchPlayersDialog/PlayersNotFound: inactive"));

                // B leaves the search: its broadcast stops, and A's list drops it after the timeout.
                Do((b, "back\nshow SearchPlayersDialog"));
                Assert.True(b.Saw("show Canvas/SearchPlayersDialog: inactive"));
                Until(() => a.Shown("PlayersNotFound").Any(l => l.Contains(": active")), (a, "show PlayersNotFound"), (b, ""));
                Do((a, "show CandidateButtons"));
                Assert.DoesNotContain(a.Shown("CandidateButtons"), l => l.Contains("PlayerB"));
            }
        }

        [Fact]
        public void ChoosingEachOtherStartsTheGameOnceOnBothSidesAsOwnerAndGuest()
        {
            using (var a = Player("PlayerA", "127.0.0.2"))
            using (var b = Player("PlayerB", "127.0.0.3"))
            {
                Search(a, b);
                Do((a, "click PlayerB\nshow PlayerB"));
                Assert.Equal("selected", Mark(a));
                Until(() => Mark(b) == "play", (a, ""), (b, "show PlayerA"));

                Do((b, "click PlayerA"));
                Until(() => a.Saw("text Canvas/Messages: 0") && b.Saw("text Canvas/Messages: 0"), a, b);
                Do((a, "show SearchPlayersDialog"), (b, "show SearchPlayersDialog"));

                // A opened its lobby first, so it owns the game; each side starts exactly once.
                Assert.Equal(1, a.Count("Start as Owner"));
                Assert.Equal(0, a.Count("Start as Guest"));
                Assert.Equal(1, b.Count("Start as Guest"));
                Assert.Equal(0, b.Count("Start as Owner"));
                foreach (var player in new[] { a, b })
                {
                    Assert.Equal(1, player.Count("text Canvas/Messages: 3"));
                    Assert.True(player.Saw("show Canvas/SearchPlayersDialog: inactive"));
                    Assert.Contains("multiplayer_games_count\t1", File.ReadAllLines(player.PrefsPath));
                }
            }
        }

        [Fact]
        public void ChoosingAnotherDeviceCancelsTheFirstRequest()
        {
            using (var a = Player("PlayerA", "127.0.0.2"))
            using (var b = Player("PlayerB", "127.0.0.3"))
            using (var c = Player("PlayerC", "127.0.0.4"))
            {
                Search(a, b, c);
                Do((a, "click PlayerB"));
                Until(() => Mark(b) == "play", (a, ""), (b, "show PlayerA"), (c, ""));

                Do((a, "click PlayerC\nshow PlayerB"));
                Assert.Equal("none", Mark(a));
                Do((a, "show PlayerC"));
                Assert.Equal("selected", Mark(a));
                Until(() => Mark(c) == "play", (a, ""), (b, ""), (c, "show PlayerA"));
                Do((b, "show PlayerA"));
                Assert.Equal("none", Mark(b));

                // C chooses A back: A and C play; B's lobby stays as it was.
                Do((c, "click PlayerA"));
                Until(() => a.Saw("Start as Owner") && c.Saw("Start as Guest"), a, b, c);
                Assert.False(b.Saw("Network Game Start"));
            }
        }

        [Fact]
        public void RandomGameMatchesTwoPlayersSearchingAtOnce()
        {
            using (var a = Player("PlayerA", "127.0.0.2"))
            using (var b = Player("PlayerB", "127.0.0.3"))
            {
                // B starts searching 1.5 s after A: each requests the other every 3 s, in turn.
                Do((a, "click RandomGameButton\nwait 1.5"), (b, "wait 1.5"));
                Do((b, "click RandomGameButton"));
                Assert.True(a.Saw("text Canvas/RandomGameDialog/Message: " + Localized("searching_for_game_0")));
                Until(() => a.Saw("Network Game Start") && b.Saw("Network Game Start"), a, b);
                Do((a, "show RandomGameDialog"), (b, "show RandomGameDialog"));

                Assert.True(a.Saw("text Canvas/RandomGameDialog/Message: " + Localized("searching_for_game_3")));
                Assert.Equal(1, a.Count("Start as Owner") + b.Count("Start as Owner"));
                Assert.Equal(1, a.Count("Start as Guest") + b.Count("Start as Guest"));
                Assert.True(a.Saw("show Canvas/RandomGameDialog: inactive") && b.Saw("show Canvas/RandomGameDialog: inactive"));
            }
        }

        [Fact]
        public void RandomGameClosesWhenItsCountEndsWithNobodyThere()
        {
            using (var scene = new Scene(prefsPath: Scene.PrefsFile(LanPrefs)))
            {
                scene.Run("click RandomGameButton\nwait 29.5\nshow RandomGameDialog");
                Assert.True(scene.Printed("text Canvas/RandomGameDialog/Message: " + Localized("searching_for_game_29")));
                Assert.True(scene.Printed("show Canvas/RandomGameDialog: active"));

                scene.Run("wait 1\nshow RandomGameDialog\nshow FindPlayersButton");
                Assert.True(scene.Printed("show Canvas/RandomGameDialog: inactive"));
                Assert.True(scene.Printed("show Canvas/MenuButtons/FindPlayersButton: active"));
                Assert.False(scene.Printed("Network Game Start"));

                // Destroyed (as when the scene unloads), the LAN client frees its port for the next one.
                scene.DestroyAndBindItsPort("LAN", 7777);
            }
        }

        [Theory]
        [InlineData("multiplayer_games_count\t4\n", true)]
        [InlineData("multiplayer_games_count\t5\n", false)]
        public void RandomGamePastTheFreeMultiplayerGamesOpensTheBuyOffer(string count, bool opens)
        {
            using (var scene = new Scene(prefsPath: Scene.PrefsFile(LanPrefs + count)))
            {
                scene.Run("click RandomGameButton\nshow RandomGameDialog\nshow Dialog");
                Assert.Equal(opens, scene.Printed("show Canvas/RandomGameDialog: active"));
                Assert.Equal(!opens, scene.Printed("text Canvas/Dialog/Message: " + Localized("buy_app_offering_message")));
            }
        }

        [Fact]
        public void TheBallOwnersServeBallAndRacketReachTheOtherSideMirroredAndPointsShowOnBoth()
        {
            using (var a = Player("PlayerA", "127.0.0.2"))
            using (var b = Player("PlayerB", "127.0.0.3"))
            {
                Match(a, b);

                // A owns the ball and serves first: B has heard the serve start and mirrors A's ball and racket.
                Do((a, "show Ball\nshow PlayerRacket"), (b, "show Ball\nshow BotRacket"));
                AssertMirrored(a.Position("Ball"), b.Position("Ball"));
                AssertMirrored(a.Position("PlayerRacket"), b.Position("BotRacket"));
                Until(() => b.Saw("On Opponent Stop Serve message dispatched"), a, b);

                // The ball events count on A's side: B misses one return, then A misses one.
                Do((a, BotMisses + PlayerMisses));
                Until(() => b.Saw("On I need serve message dispatched") && b.Saw("text Canvas/Score/BotScore: 1"), a, b);
                foreach (var player in new[] { a, b })
                {
                    Assert.True(player.Saw("text Canvas/Score/PlayerScore: 1"));
                    Assert.True(player.Saw("text Canvas/Score/BotScore: 1"));
                }
                Assert.True(a.Saw("sound player_goal") && a.Saw("sound bot_goal"));
            }
        }

        [Fact]
        public void TheFirstToElevenWinsOnBothSides()
        {
            using (var a = Player("PlayerA", "127.0.0.2"))
            using (var b = Player("PlayerB", "127.0.0.3"))
            {
                Match(a, b);
                Do((a, BotMisses + BotMisses + string.Concat(Enumerable.Repeat(PlayerMisses, 11))));
                Until(() => b.Saw("text Canvas/Score/PlayerScore: 11"), a, b);

                Assert.True(a.Saw("text Canvas/Score/PlayerScore: 2") && a.Saw("text Canvas/Score/BotScore: 11"));
                Assert.True(b.Saw("text Canvas/Score/PlayerScore: 11") && b.Saw("text Canvas/Score/BotScore: 2"));
                Assert.True(a.Saw("text Canvas/Messages: " + Localized("you_are_lose")));
                Assert.True(b.Saw("text Canvas/Messages: " + Localized("you_are_win")));

                // The match ends on both sides, back at the menu, without a disconnect message.
                Until(() => a.Saw("show Canvas/MenuButtons/FindPlayersButton: active") && b.Saw("show Canvas/MenuButtons/FindPlayersButton: active"), (a, "show FindPlayersButton"), (b, "show FindPlayersButton"));
                Assert.False(a.Saw(Localized("disconnect_with_player")) || b.Saw(Localized("disconnect_with_player")));
                Assert.Equal(1, a.Count("analytics: gameResult"));
                Assert.Equal(1, b.Count("analytics: gameResult"));
            }
        }

        [Fact]
        public void BackOpensTheEndNetworkGameDialogNoResumesYesStops()
        {
            using (var a = Player("PlayerA", "127.0.0.2"))
            using (var b = Player("PlayerB", "127.0.0.3"))
            {
                Match(a, b);
                Do((a, "back\nshow Dialog"));
                Assert.True(a.Saw("text Canvas/Dialog/Message: " + Localized("end_network_game")));
                Assert.StartsWith("show Canvas/Dialog: active", a.Shown("Dialog")[0]);

                // No resumes the game: back opens the dialog again.
                Do((a, "click NoButton\nshow Dialog"));
                Assert.StartsWith("show Canvas/Dialog: inactive", a.Shown("Dialog")[0]);
                Do((a, "back\nshow Dialog"));
                Assert.StartsWith("show Canvas/Dialog: active", a.Shown("Dialog")[0]);

                // Yes stops it: A is back at the menu, where back closes the search again; B loses the connection.
                Do((a, "click YesButton\nwait 0.5\nshow FindPlayersButton"));
                Assert.True(a.Saw("show Canvas/MenuButtons/FindPlayersButton: active"));
                Until(() => b.Saw("text Canvas/Messages: " + Localized("disconnect_with_player")), a, b);
                Do((a, "click FindPlayersButton\nback\nshow SearchPlayersDialog"));
                Assert.StartsWith("show Canvas/SearchPlayersDialog: inactive", a.Shown("SearchPlayersDialog")[0]);
            }
        }

        [Fact]
        public void APlayerLeavingEndsTheGameOnTheOtherSide()
        {
            using (var a = Player("PlayerA", "127.0.0.2"))
            using (var b = Player("PlayerB", "127.0.0.3"))
            {
                Match(a, b);
                b.Send("quit");
                Until(() => a.Saw("text Canvas/Messages: " + Localized("disconnect_with_player")), a);
                Assert.Equal(1, a.Count("analytics: gameResult"));
            }
        }

        [Fact]
        public void TheReceivedBallIsMirroredThroughTheTableCentreItsVelocityAsADirection()
        {
            using (new Scene().Run("wait 0.2"))
            {
                Scene.Find("TableOrigin").transform.position = new Vector3(1f, 0.76f, 2f);
                Ru.Mirefen.AirhockeyVR.Networking.NetworkMotionController.Instance.OnReceiveWasherPositionAndVelocity(new Vector3(0.5f, 1f, 1f), new Vector3(1f, 2f, 3f));
                Scene.Near(new Vector3(1.5f, 1f, 3f), Scene.Find("Ball").transform.position);
                Scene.Near(new Vector3(-1f, 2f, -3f), Scene.Get<Rigidbody>("Ball").velocity);
            }
        }

        [Fact]
        public void TheOpponentsServeBeforeTheGuestsGameStartLeavesGameTimeAtTheMultiplayerScale()
        {
            using (var scene = new Scene(prefsPath: Scene.PrefsFile(HostProcess.LanPrefs)).Run("wait 0.5"))
            {
                var client = Scene.Get<Ru.Mirefen.AirhockeyVR.Networking.StormHockeyClientBehaviour>("LAN").Client;
                Ru.Mirefen.AirhockeyVR.Networking.GameController.NetworkGameControllerBehaviour.Instance.StartAsGuest(new Ru.Mirefen.AirhockeyVR.Networking.StormHockeyConnection { Client = client });
                Assert.Equal(0.8f, Time.timeScale, 4);
                // The owner's serve starts while the guest's countdown still runs.
                Ru.Mirefen.PingPongVR.Network.NetworkGamePlayMessageDispatcher.Instance.OnOpponentStartServe();
                scene.Run("wait 4");
                Assert.True(scene.Printed("text Canvas/Messages: 0"));
                Assert.Equal(0.8f, Time.timeScale, 4);
            }
        }

        /// <summary>B misses A's return (A's ball bounces on B's half, B's racket sends it out) and A misses B's.</summary>
        private const string BotMisses = "hit BotHalfRaycaster\nhit BotRacket\nhit EnvironmentCollider\n";
        private const string PlayerMisses = "hit PlayerHalfRaycaster\nhit PlayerRacket\nhit EnvironmentCollider\n";

        /// <summary>A and B find each other, choose each other and wait through the countdown until A, who owns the game, serves.</summary>
        private static void Match(HostProcess a, HostProcess b)
        {
            Search(a, b);
            Do((a, "click " + b.Name));
            Until(() => Mark(b) == "play", (a, ""), (b, "show " + a.Name));
            Do((b, "click " + a.Name));
            Until(() => b.Saw("On Opponent Start Serve message dispatched"), a, b);
            Do((a, "wait 0.25"), (b, "wait 0.25"));
        }

        private static void AssertMirrored(Vector3 mine, Vector3 theirs)
        {
            Assert.True(Vector3.Distance(new Vector3(-mine.x, mine.y, -mine.z), theirs) < 0.15f, mine + " is not the mirror of " + theirs);
        }

        private static string Localized(string key)
        {
            var xml = System.Xml.Linq.XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.xml"));
            return xml.Descendants("Word").First(w => (string)w.Attribute("key") == key)
                .Elements("Value").First(v => (string)v.Attribute("language") == "english").Value;
        }

        /// <summary>The players open the search dialog one after the other and wait until each lists all the others.</summary>
        private static void Search(params HostProcess[] players)
        {
            foreach (var player in players)
            {
                Do((player, "click FindPlayersButton"));
            }
            Until(() => players.All(p => players.Where(o => o != p).All(o => p.Saw("CandidateButton(Clone)/Text: " + o.Name))), players);
        }

        /// <summary>The mark last shown on a listed device's button: selected, play or none.</summary>
        private static string Mark(HostProcess player)
        {
            var mark = player.Shown("CandidateButton(Clone)").FirstOrDefault(l => l.Contains("/Icon: "));
            return mark == null ? "none" : mark.Substring(mark.LastIndexOf(' ') + 1);
        }

        /// <summary>One player: the game scene's host on its own loopback address, broadcasting to the others'.</summary>
        private static HostProcess Player(string name, string address, string prefs = LanPrefs)
        {
            return new HostProcess("game", name, address, Addresses, prefs);
        }
    }
}
