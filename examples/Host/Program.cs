// Starts the example host: dotnet run --project examples/Host -- [--scene game|airhockey] [--fast]
// [--edit] [--prefs FILE] [--address 127.0.0.x] [--broadcast 127.0.0.x,127.0.0.y] [--device NAME] [script]
// Commands come from the script file, or from standard input when none is given.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var scene = "game";
            var fast = false;
            var edit = false;
            var prefs = "playerprefs.txt";
            string script = null;
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--scene":
                        scene = args[++i];
                        break;
                    case "--fast":
                        fast = true;
                        break;
                    case "--edit":
                        edit = true;
                        break;
                    case "--prefs":
                        prefs = args[++i];
                        break;
                    case "--address":
                        NetworkTransport.LocalAddress = args[++i];
                        break;
                    case "--broadcast":
                        NetworkTransport.BroadcastAddresses = args[++i].Split(',');
                        break;
                    case "--device":
                        SystemInfo.deviceModel = args[++i];
                        break;
                    default:
                        script = args[i];
                        break;
                }
            }
            var session = new HostSession(scene, line => Console.WriteLine(line), fast, prefs, edit);
            var input = script != null ? new StreamReader(script) : Console.In;
            string command;
            while (!session.QuitRequested && (command = input.ReadLine()) != null)
            {
                session.Run(command);
            }
            return 0;
        }
    }
}
