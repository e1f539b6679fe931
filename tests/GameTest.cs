using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts from a fresh engine with the example's scene built and its first frame run,
    // in the repository's folder as the example runs.
    public abstract class GameTest
    {
        protected GameTest()
        {
            EngineHost.Reset();
            StartGame();
        }

        protected static void StartGame()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "example", "remote.txt")))
                dir = Path.GetDirectoryName(dir);
            Directory.SetCurrentDirectory(dir);
            GameScene.Build("example/remote.txt");
            EngineHost.Frame(1f / 60);
        }

        protected static Player Player
        {
            get { return MI_Menu.Link.player; }
        }

        // The named object, active or not.
        protected static GameObject Find(string name)
        {
            return EngineHost.Objects.First(o => o.name == name);
        }

        // A player's tap on the named button, and the frame after it.
        protected static void Tap(string name)
        {
            Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            EngineHost.Frame(1f / 60);
        }
    }
}
