// The host's builders for the Result scene and the Gallery scene.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Result()
        {
            Debug.LogError("Host: the Result scene is not built yet");
        }

        static void Gallery()
        {
            Debug.LogError("Host: the Gallery scene is not built yet");
        }
    }
}
