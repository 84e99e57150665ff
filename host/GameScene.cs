// The host's builder for the Game scene (chapters, endings, short stories).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Game()
        {
            Debug.LogError("Host: the Game scene is not built yet");
        }
    }
}
