/*
 * Prefab table: each Type value indexes Prefabs, whose entry gives the pool name, the Resources
 * path and the pool cap MaxAmout.
 */
using System;

namespace  TorvoNo.Resdef
{
    public struct PrefabData
    {
        public string Name;
        public string Path;
        public int MaxAmout;

        public PrefabData(string name, string path, int maxAmout)
        {
            Name = name;
            Path = path;
            MaxAmout = maxAmout;
        }
    }

    public class Prefab
    {
        public enum Type
        {
            RunwayHead = 0,
            Runway1,
            Runway2,
            Runway3,
            Parapet,
            Wall,
            LowTrack,
            HighTrack,
            MidTrack,
            Sphere,
            MenuItem
        }

        /// <summary>
        /// Passed as MaxAmout to turn off the pool cap; GameObjectPool compares against it before
        /// evicting.
        /// </summary>
        public const int Infinite = -1;

        /// <summary>
        /// Order must match Type, since PoolManager maps a Type to a pool through this index. Ten
        /// pools cap at 20 instances; the MenuItem pool grows without limit.
        /// </summary>
        public static PrefabData[] Prefabs =
        {
            new PrefabData("RunwayHead", "Prefabs/RunwayHead", 20),
            new PrefabData("Runway1", "Prefabs/Runway1", 20),
            new PrefabData("Runway2", "Prefabs/Runway2", 20),
            new PrefabData("Runway3", "Prefabs/Runway3", 20),
            new PrefabData("Parapet", "Prefabs/Parapet", 20),
            new PrefabData("Wall", "Prefabs/Wall", 20),
            new PrefabData("LowTrack", "Prefabs/LowTrack", 20),
            new PrefabData("HighTrack", "Prefabs/HighTrack", 20),
            new PrefabData("MidTrack", "Prefabs/MidTrack", 20),
            new PrefabData("Sphere", "Prefabs/Sphere", 20),
            new PrefabData("MenuItem", "Prefabs/MenuItem", Infinite),
        };

        public static string GetPath(Type type)
        {
            int index = (int) type;
            // Values at or past the table length give null instead of throwing.
            if (index >= Prefabs.Length)
            {
                return null;
            }
            return Prefabs[index].Path;
        }
    }
}
