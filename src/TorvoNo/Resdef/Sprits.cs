/*
 * Sprite type enum whose values index SpritsPath, so Folder maps to the first path and File to the
 * second; GetPath returns null for any value outside the array instead of throwing.
 */
namespace TorvoNo.Resdef
{
    /// <summary>
    /// 因为精灵的图片在Resources文件夹下，为加载方便，故在这里定义了他的路径（相对于Resources文件夹）
    /// </summary>
    public class Sprits
    {
        public enum Type
        {
            Folder,
            File,
        }

        public static string[] SpritsPath =
        {
            "Sprits/folder",
            "Sprits/music_file",
        };

        public static string GetPath(Type type)
        {
            int index = (int) type;
            if (index < 0 || index >= SpritsPath.Length)
            {
                return null;
            }
            return SpritsPath[index];
        }
    }
}
