using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts from a fresh engine with the example's scene built and its first frame run.
    public abstract class GameTest
    {
        protected GameTest()
        {
            EngineHost.Reset();
            GameScene.Build(FindRemoteSettings());
            EngineHost.Frame(1f / 60);
        }

        protected static Player Player
        {
            get { return MI_Menu.Link.player; }
        }

        static string FindRemoteSettings()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "example", "remote.txt")))
                dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "example", "remote.txt");
        }
    }
}
