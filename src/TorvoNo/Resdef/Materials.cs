/*
 * Material type enum whose values index Paths, which ResourcesManager.LoadMaterials reads.
 */
namespace TorvoNo.Resdef
{
    public class Materials 
    {
        public enum Type
        {
            InteractiveHold
        }

        public static string[] Paths =
        {
            "Materials/Shader Forge_InteractiveHold",
        };
    }
}
