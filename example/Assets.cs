// The host's placeholder assets: blank sprites, silent built-in songs, a plain material, and the
// prefabs that Resources.Load asks for, each holding the project's components that the scripts use.
using UnityEngine;
using UnityEngine.UI;
using TorvoNo.Resdef;

namespace Example
{
    public static class Assets
    {
        /// <summary>
        /// Sample rate of every placeholder clip. Each clip made in Add holds Frequency * 4 samples
        /// in one channel, so 44100 * 4 = 176400 samples, which is four seconds of sound.
        /// </summary>
        public const int Frequency = 44100;

        public static void Add()
        {
            // The flag stays set for the whole build, game prefabs included, and the finally block
            // clears it even when adding an asset throws.
            Host.MakingAssets = true;
            try
            {
                foreach (string path in Sprits.SpritsPath)
                {
                    Host.AddAsset(path, new Sprite { name = path });
                }
                foreach (AudioData audio in TorvoNo.Resdef.Audio.Audios)
                {
                    // Each clip is named by audio.Name but registered under audio.Path, the key
                    // that Scenes.BuildLoading later passes to Resources.Load.
                    Host.AddAsset(audio.Path, AudioClip.Create(audio.Name, Frequency * 4, 1, Frequency, false));
                }
                foreach (string path in Materials.Paths)
                {
                    // These materials have no shader, and each is named by its own path.
                    Host.AddAsset(path, new Material((Shader)null) { name = path });
                }
                Host.AddAsset(Prefab.GetPath(Prefab.Type.MenuItem), MenuItemPrefab());
                Prefabs.AddGame();
            }
            finally
            {
                Host.MakingAssets = false;
            }
        }

        /// <summary>
        /// A 1000 by 100 UI object carrying a MenuItem, a Button, an Image and a Text.
        /// </summary>
        static GameObject MenuItemPrefab()
        {
            GameObject go = new GameObject("MenuItem", typeof(RectTransform));
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 100);
            MenuItem item = go.AddComponent<MenuItem>();
            go.AddComponent<Button>();
            // The Image and the Text are handed to MenuItem's fields, while the Button is added
            // but not referenced here.
            item.Image = go.AddComponent<Image>();
            item.Text = go.AddComponent<Text>();
            return go;
        }
    }
}
