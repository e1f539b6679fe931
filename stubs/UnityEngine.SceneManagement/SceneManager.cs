// Stand-in of Unity's engine: SceneManager records the scenes loaded (there are no scene files).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Not Unity's: the build indices loaded, for the host to read.
        public static readonly List<int> LoadedScenes = new List<int>();

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadedScenes.Add(sceneBuildIndex);
            Console.WriteLine("SceneManager: loads scene " + sceneBuildIndex);
        }
    }
}
