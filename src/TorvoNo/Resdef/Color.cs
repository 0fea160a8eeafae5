/*
 * Named colours built from 0 to 255 channel values, and a helper that scales a colour's brightness
 * in gamma space.
 */
using UnityEngine;

namespace TorvoNo.Resdef
{
    public class Color
    {
        public static UnityEngine.Color Green = new UnityEngine.Color(70f/255f, 191f/255f, 175f/255f);

        public static UnityEngine.Color Grey = new UnityEngine.Color(128f / 255f, 128f / 255f, 128f / 255f);

        public static void SetHdrIntensity(ref UnityEngine.Color color, float intensity)
        {
            color.r = Mathf.LinearToGammaSpace(color.r);
            color.g = Mathf.LinearToGammaSpace(color.g);
            color.b = Mathf.LinearToGammaSpace(color.b);
            // Scales by 2 to the power intensity: an intensity of 1 doubles each gamma channel, 0
            // leaves it, and -1 halves it. Alpha is untouched.
            color.r *= Mathf.Pow(2, intensity);
            color.g *= Mathf.Pow(2, intensity);
            color.b *= Mathf.Pow(2, intensity);

            color.r = Mathf.GammaToLinearSpace(color.r);
            color.g = Mathf.GammaToLinearSpace(color.g);
            color.b = Mathf.GammaToLinearSpace(color.b);
        }
    }
}
