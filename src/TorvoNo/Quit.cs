/*
 * Static wrapper around Application.Quit, which the Unity Editor ignores.
 */
using UnityEngine;

namespace TorvoNo
{
    public class Quit
    {
        public static void QuitApp()
        {
            Application.Quit();
        }
    }
}
