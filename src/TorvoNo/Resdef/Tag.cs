/*
 * Tag name constants, each equal to its field name. Unity only lets objects carry tags that are
 * defined in the project's tag list, so each string here must also exist there. The tag that
 * locates the Contex is Contex.ContexName, not one of these.
 */
namespace TorvoNo.Resdef
{
    public class Tag
    {
        public const string Player = "Player";
        public const string SceneObjects = "SceneObjects";
        public const string ParapetGoodTrigger = "ParapetGoodTrigger";
        public const string ParapetEndTrigger = "ParapetEndTrigger";
        public const string Parapet = "Parapet";
        public const string WallGoodTrigger = "WallGoodTrigger";
        public const string Wall = "Wall";
        public const string WallEndTrigger = "WallEndTrigger";
        public const string LowTrackGoodTrigger = "LowTrackGoodTrigger";
        public const string LowTrack = "LowTrack";
        public const string LowTrackEndTrigger = "LowTrackEndTrigger";
        public const string HighTrackGoodTrigger = "HighTrackGoodTrigger";
        public const string HighTrack = "HighTrack";
        public const string HighTrackEndTrigger = "HighTrackEndTrigger";
        public const string WayEndTrigger = "WayEndTrigger";
        public const string MidTrackGoodTrigger = "MidTrackGoodTrigger";
        public const string MidTrack = "MidTrack";
        public const string MidTrackEndTrigger = "MidTrackEndTrigger";
        public const string WayBeginTrigger = "WayBeginTrigger";
        public const string Sphere = "Sphere";
    }
}
