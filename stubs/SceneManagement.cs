// Stand-in for Unity's UnityEngine.SceneManagement: a scene is the builder that the host registered for its index.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> Builders = new Dictionary<int, Action>();

        // Host hook: the builder that makes the scene of this build index.
        public static void Register(int sceneBuildIndex, Action builder) => Builders[sceneBuildIndex] = builder;

        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject gameObject in GameObject.Scene.ToArray()) Object.Destroy(gameObject);
            Builders[sceneBuildIndex]();
        }
    }
}
