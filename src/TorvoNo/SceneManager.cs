/*
 * Tracks a scene mode and the index of the last scene loaded through it, on top of Unity's own
 * SceneManager. LoadScene records the index and loads SceneNames[mode, index]; LoadNext moves one
 * step along the same row.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TorvoNo
{
    public class SceneManager
    {
        private Resdef.Scene.Mode _mode = Resdef.Scene.Mode.Normal;
        private int _curIndex = 0;

        public Resdef.Scene.Mode Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                // Changing mode resets the index to 0 without loading anything.
                _curIndex = 0;
                _mode = value;
            }
        }

        public static SceneManager Instance
        {
            get
            {
                return Singleton<SceneManager>.Instance;
            }

        }

        public static void LoadScene(Resdef.Scene.Type type)
        {
            int index = (int)type;
            // Out-of-range types are ignored silently. Example: LoadScene(Loading) stores 1, then
            // LoadNext loads "Game".
            if (index < 0 || index >= Resdef.Scene.SceneNames.Length)
            {
                return;
            }
            Instance._curIndex = index;
            UnityEngine.SceneManagement.SceneManager.LoadScene(Resdef.Scene.SceneNames[(int)Instance._mode, index]);
        }

        public static void LoadNext()
        {
            // Advances the index, then loads the scene there; running past the row's end throws.
            UnityEngine.SceneManagement.SceneManager.LoadScene(Resdef.Scene.SceneNames[(int)Instance._mode, ++Instance._curIndex]);
        }
    }
}
