// A play session of a host scene for a test: the scene as the host builds it, its own PlayerPrefs
// file, and every line the host printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Scene : IDisposable
    {
        public readonly List<string> Lines = new List<string>();
        public readonly string PrefsPath;
        private readonly HostSession host;

        private readonly string resources = Resources.Folder;

        /// <summary>With dataFile, the scene reads a copy of the data files in which that one has lost its lines containing lacking.</summary>
        public Scene(string scene = "game", string prefsPath = null, bool editMode = false, string dataFile = null, string lacking = null)
        {
            PrefsPath = prefsPath ?? Path.GetTempFileName();
            if (dataFile != null)
            {
                Resources.Folder = Directory.CreateTempSubdirectory().FullName;
                foreach (var file in Directory.GetFiles(resources, "*", SearchOption.AllDirectories))
                {
                    var copy = Path.Combine(Resources.Folder, Path.GetRelativePath(resources, file));
                    Directory.CreateDirectory(Path.GetDirectoryName(copy));
                    File.WriteAllLines(copy, File.ReadAllLines(file).Where(l => Path.GetFileName(file) != dataFile || !l.Contains(lacking)));
                }
            }
            host = new HostSession(scene, Lines.Add, true, PrefsPath, editMode);
        }

        /// <summary>Runs host commands, one a line.</summary>
        public Scene Run(string script)
        {
            host.RunScript(script);
            return this;
        }

        public static GameObject Find(string name)
        {
            return HostSession.Named(name);
        }

        public static T Get<T>(string name) where T : Component
        {
            return Find(name).GetComponent<T>();
        }

        /// <summary>A temp prefs file holding the text (key, tab, value lines), for a session that starts with them.</summary>
        public static string PrefsFile(string text)
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        public static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
        {
            Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", got " + actual);
        }

        /// <summary>Destroys the object, as when the scene unloads, then binds the port it held: the bind throws while the port is still taken.</summary>
        public void DestroyAndBindItsPort(string name, int port)
        {
            UnityEngine.Object.Destroy(Find(name));
            Run("wait 0.05");
            new System.Net.Sockets.UdpClient(new System.Net.IPEndPoint(System.Net.IPAddress.Parse(UnityEngine.Networking.NetworkTransport.LocalAddress), port)).Dispose();
        }

        public bool Printed(string line)
        {
            return Lines.Any(l => l.Contains(line));
        }

        public void Dispose()
        {
            host.Close();
            File.Delete(PrefsPath);
            if (Resources.Folder != resources)
            {
                Directory.Delete(Resources.Folder, true);
                Resources.Folder = resources;
            }
        }
    }
}
