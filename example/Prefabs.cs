// The host's game prefabs: runways and obstacles with trigger boxes tagged as Resdef.Tag names
// them. Sizes and offsets are placeholders that let each tap window be met at run speed.
using TorvoNo.Resdef;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Builds the game prefabs and the child, trigger and visible-part helpers that GameScene also
    /// uses.
    /// </summary>
    public static class Prefabs
    {
        /// <summary>Trigger boxes are tall and deep, so only x decides when they are met.</summary>
        const float Deep = 20;

        /// <summary>
        /// This is a getter, not a field, so every read makes a new shaderless Material named
        /// Plain.
        /// </summary>
        public static Material Plain => new Material((Shader)null) { name = "Plain" };

        public static void AddGame()
        {
            // The four runway types share one builder. Each root is named by the enum's name, such
            // as RunwayHead or Runway1.
            foreach (Prefab.Type type in new[] { Prefab.Type.RunwayHead, Prefab.Type.Runway1, Prefab.Type.Runway2, Prefab.Type.Runway3 })
            {
                Host.AddAsset(Prefab.GetPath(type), Runway(type.ToString()));
            }
            Host.AddAsset(Prefab.GetPath(Prefab.Type.Parapet), Parapet());
            Host.AddAsset(Prefab.GetPath(Prefab.Type.Wall), Wall());
            // A track's root name is also the tag of its Track child, and the stem of its other
            // two trigger tags.
            Host.AddAsset(Prefab.GetPath(Prefab.Type.LowTrack), Track("LowTrack"));
            Host.AddAsset(Prefab.GetPath(Prefab.Type.MidTrack), Track("MidTrack"));
            Host.AddAsset(Prefab.GetPath(Prefab.Type.HighTrack), Track("HighTrack"));
            Host.AddAsset(Prefab.GetPath(Prefab.Type.Sphere), Sphere());
        }

        /// <summary>
        /// Passing false to SetParent keeps the local transform, so the child sits at (x, 0, 0)
        /// relative to its parent rather than in world space.
        /// </summary>
        public static GameObject Child(GameObject parent, string name, float x = 0)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            go.transform.localPosition = new Vector3(x, 0, 0);
            return go;
        }

        /// <summary>
        /// Trigger is Child plus a tagged trigger box, width wide on x and Deep on y and z. For
        /// example, width 2.5 at x = -1.5 covers local x from -2.75 to -0.25.
        /// </summary>
        public static GameObject Trigger(GameObject parent, string name, string tag, float x, float width)
        {
            GameObject go = Child(parent, name, x);
            go.tag = tag;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(width, Deep, Deep);
            return go;
        }

        /// <summary>
        /// Box builds the same trigger box as Trigger, but on a new root object, for obstacles
        /// whose own object carries the tag.
        /// </summary>
        static GameObject Box(string name, string tag, float width)
        {
            GameObject root = new GameObject(name);
            root.tag = tag;
            BoxCollider box = root.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(width, Deep, Deep);
            return root;
        }

        /// <summary>
        /// Visible adds a MeshRenderer with a fresh Plain material, and no MeshFilter.
        /// </summary>
        public static GameObject Visible(GameObject parent, string name)
        {
            GameObject go = Child(parent, name);
            go.AddComponent<MeshRenderer>().sharedMaterial = Plain;
            return go;
        }

        static GameObject Runway(string name)
        {
            GameObject root = new GameObject(name);
            RunwayView view = root.AddComponent<RunwayView>();
            view.Runway = Visible(root, "Runway");
            // All three runway triggers sit at local x 0, with widths 0.4, 1 and 0.2. The
            // equalizer trigger uses the built-in Untagged tag.
            view.WayBeginPoint = Trigger(root, "WayBeginPoint", Tag.WayBeginTrigger, 0, 0.4f);
            view.WayEndTrigger = Trigger(root, "WayEndTrigger", Tag.WayEndTrigger, 0, 1f);
            view.LineEqualizerTrigger = Trigger(root, "LineEqualizerTrigger", "Untagged", 0, 0.2f);
            view.LineEqualizerTrigger.AddComponent<EqualizeTriggerView>();
            view.Interactive = Visible(root, "Interactive");
            // WayEndTriggerView is given the same Interactive object that the RunwayView holds.
            view.WayEndTrigger.AddComponent<WayEndTriggerView>().Interactive = view.Interactive;
            return root;
        }

        static GameObject Parapet()
        {
            GameObject root = Box("Parapet", Tag.Parapet, 0.4f);
            ParapetView view = root.AddComponent<ParapetView>();
            // The good window ends at -0.25, just before the parapet's own box, which spans -0.2
            // to 0.2. The end trigger spans 1.3 to 1.7, past the box.
            Trigger(root, "GoodTrigger", Tag.ParapetGoodTrigger, -1.5f, 2.5f);
            Trigger(root, "EndTrigger", Tag.ParapetEndTrigger, 1.5f, 0.4f);
            view.Interactive = Visible(root, "Interactive");
            return root;
        }

        static GameObject Wall()
        {
            // The obstacle's own box is on the object whose mediator takes its colour.
            GameObject root = Box("Wall", Tag.Wall, 0.4f);
            WallView view = root.AddComponent<WallView>();
            // The first child holds the bricks.
            GameObject bricks = Child(root, "Bricks");
            for (int i = 0; i < 4; i++)
            {
                GameObject brick = Visible(bricks, "Brick" + i);
                // Four bricks form a 2 by 2 grid in y and z. i % 2 - 0.5 gives y of -0.5, 0.5,
                // -0.5, 0.5. Integer i / 2 - 0.5 gives z of -0.5 for bricks 0 and 1, and 0.5 for
                // bricks 2 and 3.
                brick.transform.localPosition = new Vector3(0, i % 2 - 0.5f, i / 2 - 0.5f);
                brick.AddComponent<BrickView>();
            }
            GameObject good = Trigger(root, "GoodTrigger", Tag.WallGoodTrigger, -1.5f, 2.5f);
            // WallGoodTriggerView is handed the wall root, the object that holds the WallView.
            good.AddComponent<WallGoodTriggerView>().GO = root;
            Trigger(root, "EndTrigger", Tag.WallEndTrigger, 1.5f, 0.4f);
            view.Interactive = Visible(root, "Interactive");
            return root;
        }

        static GameObject Track(string tag)
        {
            GameObject root = new GameObject(tag);
            TrackView view = root.AddComponent<TrackView>();
            // For LowTrack, the tags built are LowTrack, LowTrackGoodTrigger and
            // LowTrackEndTrigger. All three triggers sit at local x 0.
            view.Track = Trigger(root, "Track", tag, 0, 1);
            view.GoodTrigger = Trigger(root, "GoodTrigger", tag + "GoodTrigger", 0, 0.4f);
            view.EndTrigger = Trigger(root, "EndTrigger", tag + "EndTrigger", 0, 0.4f);
            view.Interactive = Visible(root, "Interactive");
            // TrackInnerView shares the TrackView's Interactive object.
            view.Track.AddComponent<TrackInnerView>().Interactive = view.Interactive;
            return root;
        }

        static GameObject Sphere()
        {
            // The sphere is a 2-wide trigger box tagged Sphere, with its MeshRenderer on the root
            // itself.
            GameObject root = Box("Sphere", Tag.Sphere, 2);
            root.AddComponent<MeshRenderer>().sharedMaterial = Plain;
            root.AddComponent<SphereView>();
            return root;
        }
    }
}
