/*
 * Scene names indexed as SceneNames[mode, type]: one row per Mode, one column per Type.
 */
namespace TorvoNo.Resdef
{
    public class Scene
    {
        public enum Type 
        {
            Start,
            Loading,
            Game,
        }

        public enum Mode
        {
            Normal,
        }

        public static string[,] SceneNames = new string[,]
        {
            {"Start", "Loading", "Game" }
        };
    }
}
