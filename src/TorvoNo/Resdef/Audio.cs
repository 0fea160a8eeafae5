/*
 * Table of audio clips: each ClipType value sits at the same position in Audios as its entry; for
 * example Trip is 2, so Audios[(int)ClipType.Trip] gives the name "Trip" and its path.
 */
namespace TorvoNo.Resdef
{
    public class Audio
    {
        public enum ClipType
        {
            Alone,
            LazyAfternoon,
            Trip,
            Silver
        }

        public static AudioData[] Audios =
        {
            new AudioData("Alone", "Audio/Alone"),
            new AudioData("LazyAfternoon", "Audio/Lazy Afternoon"),
            new AudioData("Trip", "Audio/旅行的小径"),
            new AudioData("Silver", "Audio/银的意志"),
        };
    }

    public struct AudioData
    {
        public string Name;
        public string Path;

        public AudioData(string name, string path)
        {
            Name = name;
            Path = path;
        }
    }
}
