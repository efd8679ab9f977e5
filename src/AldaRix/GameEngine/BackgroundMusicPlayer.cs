/*
 * Holds the constructor and the play and stop entry points for background music; every body here
 * is empty, so calls change nothing.
 */
using UnityEngine;

namespace AldaRix.GameEngine
{
    class BackgroundMusicPlayer
    {

        public BackgroundMusicPlayer()
        {
        }

        public void play(string path, bool repeat = false)
        {

        }

        public void stop()
        {

        }
    }
}
