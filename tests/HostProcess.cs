// A player for the tests that need more than one: the host program (examples/Host) in a process of
// its own, on its own loopback address and prefs file, with the others' addresses to broadcast to,
// running the commands it is sent on its standard input and printing what the player sees. Each
// batch of commands ends with a `show` of the table (both scenes have one), whose line tells that the
// batch has run; every wait is bounded.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Host;
using UnityEngine;
using Xunit;

namespace Tests
{
    public sealed class HostProcess : IDisposable
    {
        /// <summary>The player chose the LAN game in the game settings earlier (the choice is kept in the prefs).</summary>
        public const string LanPrefs = "game_type_key\t1\n";

        private const string Ack = "show Table";

        public readonly string Name;
        public readonly string PrefsPath;
        private readonly Process process;
        private readonly List<string> lines = new List<string>();
        private int acks;
        private int sent;

        /// <summary>
        /// The scene's player named name (its device name) on the address, with the prefs given; server is the
        /// address the air hockey socket layer connects to (its own address when null).
        /// </summary>
        public HostProcess(string scene, string name, string address, string broadcast, string prefs, string server = null)
        {
            Name = name;
            PrefsPath = Scene.PrefsFile(prefs);
            var start = new ProcessStartInfo("dotnet")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            foreach (var arg in new[] { typeof(HostSession).Assembly.Location, "--scene", scene, "--prefs", PrefsPath, "--address", address, "--broadcast", broadcast, "--device", name })
            {
                start.ArgumentList.Add(arg);
            }
            if (server != null)
            {
                start.Environment["AIRHOCKEY_SERVER"] = server;
            }
            process = Process.Start(start);
            process.OutputDataReceived += (sender, e) => Add(e.Data);
            process.ErrorDataReceived += (sender, e) => Add(e.Data);
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
        }

        public void Send(string commands)
        {
            process.StandardInput.WriteLine(commands + "\n" + Ack);
            process.StandardInput.Flush();
            sent++;
        }

        /// <summary>Waits until the player has run everything sent (bounded: the first command waits for the program to start).</summary>
        public void Await()
        {
            lock (lines)
            {
                var deadline = DateTime.UtcNow.AddSeconds(30);
                while (acks < sent)
                {
                    var left = deadline - DateTime.UtcNow;
                    Assert.True(left > TimeSpan.Zero && !process.HasExited, Name + " stopped answering:\n" + string.Join("\n", Tail(15)));
                    Assert.False(lines.Any(l => l.Contains("can't bind")), Name + " could not take its address (is another player still there?)");
                    Monitor.Wait(lines, left);
                }
            }
        }

        public bool Saw(string text)
        {
            return Count(text) > 0;
        }

        /// <summary>How many times the text was printed; a text with line breaks matches consecutive lines.</summary>
        public int Count(string text)
        {
            lock (lines)
            {
                var parts = text.Split('\n');
                return Enumerable.Range(0, Math.Max(0, lines.Count - parts.Length + 1))
                    .Count(i => parts.Select((p, j) => lines[i + j].Contains(p)).All(x => x));
            }
        }

        /// <summary>The last lines printed, less the acknowledgements and the air hockey spruces' per-frame sway log.</summary>
        public string[] Tail(int count)
        {
            lock (lines)
            {
                var told = lines.Where(l => !l.StartsWith(Ack + ":") && !float.TryParse(l, out _)).ToArray();
                return told.Skip(Math.Max(0, told.Length - count)).ToArray();
            }
        }

        /// <summary>The lines of the last `show` of an object whose path ends with the name.</summary>
        public string[] Shown(string name)
        {
            lock (lines)
            {
                var start = lines.FindLastIndex(l => l.StartsWith("show " + name + ":") || l.StartsWith("show ") && l.Contains("/" + name + ":"));
                return start < 0 ? new string[0] : lines.Skip(start).TakeWhile((l, i) => i == 0 || l.StartsWith("  ")).ToArray();
            }
        }

        /// <summary>The world position in the last `show` of the object.</summary>
        public Vector3 Position(string name)
        {
            var header = Shown(name)[0];
            var v = header.Substring(header.LastIndexOf('(') + 1).TrimEnd(')').Split(',').Select(x => float.Parse(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }

        private void Add(string line)
        {
            if (line == null)
            {
                return;
            }
            lock (lines)
            {
                lines.Add(line);
                if (line.StartsWith(Ack + ":"))
                {
                    acks++;
                }
                Monitor.PulseAll(lines);
            }
        }

        public void Dispose()
        {
            try
            {
                if (!process.HasExited)
                {
                    process.StandardInput.WriteLine("quit");
                    process.StandardInput.Flush();
                }
            }
            catch (IOException)
            {
            }
            // Its sockets must be closed before the next test binds the same addresses.
            if (!process.WaitForExit(15000))
            {
                process.Kill(true);
                process.WaitForExit();
            }
            process.Dispose();
            File.Delete(PrefsPath);
        }

        /// <summary>Runs each player's commands at the same time and waits until all have run them.</summary>
        public static void Do(params (HostProcess player, string commands)[] steps)
        {
            foreach (var step in steps)
            {
                step.player.Send(step.commands);
            }
            foreach (var step in steps)
            {
                step.player.Await();
            }
        }

        public static void Until(Func<bool> done, params HostProcess[] players)
        {
            Until(done, 20, players);
        }

        public static void Until(Func<bool> done, params (HostProcess player, string probe)[] players)
        {
            Until(done, 20, players);
        }

        public static void Until(Func<bool> done, double seconds, params HostProcess[] players)
        {
            Until(done, seconds, players.Select(p => (p, "")).ToArray());
        }

        /// <summary>Lets the players play on, a quarter second at a time (each running its probe after it), until done; fails after the seconds.</summary>
        public static void Until(Func<bool> done, double seconds, params (HostProcess player, string probe)[] players)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!done())
            {
                Assert.True(DateTime.UtcNow < deadline, "timed out; last lines:\n" + string.Join("\n", players.Select(p => p.player.Name + ":\n" + string.Join("\n", p.player.Tail(15)))));
                Do(players.Select(p => (p.player, "wait 0.25\n" + p.probe)).ToArray());
            }
        }
    }
}
