using System.Net;
using System.Net.Sockets;
using core;
using UnityEngine;

namespace Tests
{
    static class Game
    {
        // A fresh scene with the game set going on its "GameMain" object.
        public static GameMain Start()
        {
            Host.Reset();
            return new GameObject("GameMain").AddComponent<GameMain>();
        }

        // A free port on this machine, for a test's own server.
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
