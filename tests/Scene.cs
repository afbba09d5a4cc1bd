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

        public Scene(string scene = "game", string prefsPath = null, bool editMode = false)
        {
            PrefsPath = prefsPath ?? Path.GetTempFileName();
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

        public bool Printed(string line)
        {
            return Lines.Any(l => l.Contains(line));
        }

        public void Dispose()
        {
            host.Close();
            File.Delete(PrefsPath);
        }
    }
}
