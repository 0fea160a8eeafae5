// The host's Game scene: the objects GameSceneObjects names, the target, the horse, the camera,
// the equalizer, the curtain and the star particles.
using TorvoNo;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Scenes.Setup registers Build as the Game scene's builder. Build makes every object of the
    /// scene in code.
    /// </summary>
    public static class GameScene
    {
        /// <summary>The target starts on runway 1, just past the head's end at x = 14.</summary>
        public static readonly Vector3 TargetStart = new Vector3(15, 1.5f, 0);

        public static void Build()
        {
            Scenes.Contex<GameContex>();
            GameObject sceneObjects = new GameObject("SceneObjects");
            sceneObjects.tag = TorvoNo.Resdef.Tag.SceneObjects;
            // The GameSceneObjects component on this tagged object collects the references that
            // the rest of Build assigns.
            GameSceneObjects objects = sceneObjects.AddComponent<GameSceneObjects>();
            objects.Logic = new GameObject("Logic");
            objects.Runway = new GameObject("Runway");
            objects.Obstacles = new GameObject("Obstacles");
            objects.SphereEmission = new GameObject("SphereEmission");
            objects.SphereEmission.AddComponent<ParticleSystem>();
            // These are three fixed camera poses with no components. The first two are ahead of
            // the start, at x = 25 and x = 22, and turned by yaw -90 and -60 to look back toward
            // negative x and the target. The third is beside the start at x = 15, z = -8, with yaw
            // 0 so it faces +z.
            objects.CameraPosAhead1 = Pose("CameraPosAhead1", new Vector3(25, 3, 0), new Vector3(10, -90, 0));
            objects.CameraPosAhead2 = Pose("CameraPosAhead2", new Vector3(22, 5, -3), new Vector3(20, -60, 0));
            objects.CameraPosBeside = Pose("CameraPosBeside", new Vector3(15, 4, -8), new Vector3(15, 0, 0));

            objects.MovingTarget = new GameObject("MovingTarget");
            objects.MovingTarget.transform.position = TargetStart;
            // The target's box is 0.5 wide along x. Because the horse also starts at x = 15, their
            // two boxes overlap from the start.
            Body(objects.MovingTarget);
            MovingTargetView target = objects.MovingTarget.AddComponent<MovingTargetView>();
            // ResumeParticle sits on a child at the target's origin. The MovingTargetView holds
            // only that child's ParticleSystem.
            target.ResumeParticle = Prefabs.Child(objects.MovingTarget, "ResumeParticle").AddComponent<ParticleSystem>();

            // The horse is not stored in GameSceneObjects. It is tagged Player and gets the same
            // tall box as the target.
            Horse();

            objects.MainCamera = new GameObject("MainCamera");
            objects.MainCamera.AddComponent<Camera>();
            objects.MainCamera.AddComponent<CameraView>();

            // LoadRunwayView lives on an object of its own, and nothing here keeps a reference to
            // it.
            new GameObject("LoadRunway").AddComponent<LoadRunwayView>();
            objects.Equalizer = Equalizer();
            objects.StarParticle2 = Stars("StarParticle2");
            objects.StarParticle3 = Stars("StarParticle3");

            GameObject curtain = new GameObject("Curtain", typeof(RectTransform));
            // The curtain's Image starts as black with alpha 0, so it is fully transparent.
            curtain.AddComponent<Image>().color = new Color(0, 0, 0, 0);
            curtain.AddComponent<CurtainView>();
        }

        /// <summary>
        /// Places a bare object at a world position, with its rotation built from Euler angles in
        /// degrees.
        /// </summary>
        static GameObject Pose(string name, Vector3 position, Vector3 euler)
        {
            GameObject go = new GameObject(name);
            go.transform.position = position;
            go.transform.rotation = Quaternion.Euler(euler);
            return go;
        }

        /// <summary>A tall box with a Rigidbody, so it meets every trigger it passes along x.</summary>
        static void Body(GameObject go)
        {
            go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 20, 20);
            go.AddComponent<Rigidbody>();
        }

        static void Horse()
        {
            GameObject horse = new GameObject("Horse");
            horse.tag = TorvoNo.Resdef.Tag.Player;
            horse.transform.position = TargetStart;
            // The Animator is added with no controller assigned.
            horse.AddComponent<Animator>();
            Body(horse);
            PlayerView player = horse.AddComponent<PlayerView>();
            // All five particle children hang under one Particles child of the horse, and the
            // Trail is one of them.
            player.Particles = Prefabs.Child(horse, "Particles");
            GameObject trail = Prefabs.Child(player.Particles, "Trail");
            player.Trail = trail.AddComponent<TrailRenderer>();
            // Prefabs.Plain builds a new Material on every read, so the trail, the equalizer line
            // and each visible child each get their own instance.
            player.Trail.sharedMaterial = Prefabs.Plain;
            player.FrontSlide = Prefabs.Child(player.Particles, "FrontSlide").AddComponent<ParticleSystem>();
            player.BackSlide = Prefabs.Child(player.Particles, "BackSlide").AddComponent<ParticleSystem>();
            player.FlyParticle = Prefabs.Child(player.Particles, "FlyParticle").AddComponent<ParticleSystem>();
            player.SphereCrash = Prefabs.Child(player.Particles, "SphereCrash").AddComponent<ParticleSystem>();
            player.Wing = Prefabs.Child(horse, "Wing");
            // Each sub-wing gets a MeshRenderer, but the Wing holder itself has none.
            player.SubWing1 = Prefabs.Visible(player.Wing, "SubWing1");
            player.SubWing2 = Prefabs.Visible(player.Wing, "SubWing2");
            // Wing is deactivated only after its children are built, so the sub-wings start hidden
            // along with it.
            player.Wing.SetActive(false);
        }

        static GameObject Equalizer()
        {
            GameObject go = new GameObject("Equalizer");
            LineVisualizerEx line = go.AddComponent<LineVisualizerEx>();
            line.HeadBeginPoint = Prefabs.Child(go, "HeadBeginPoint");
            line.HeadEndPoint = Prefabs.Child(go, "HeadEndPoint");
            line.TailBeginPoint = Prefabs.Child(go, "TailBeginPoint");
            line.TailEndPoint = Prefabs.Child(go, "TailEndPoint");
            // Eight point children, Point0 to Point7, are made, all at the equalizer's origin.
            line.PointObjects = new GameObject[8];
            for (int i = 0; i < line.PointObjects.Length; i++)
            {
                line.PointObjects[i] = Prefabs.Child(go, "Point" + i);
            }
            line.MeshLines = Prefabs.Child(go, "MeshLines");
            line.Material = Prefabs.Plain;
            LineEqualizerView view = go.AddComponent<LineEqualizerView>();
            // InitPos is 2 units behind the target start on x: (15, 1.5, 0) minus (2, 0, 0) gives
            // (13, 1.5, 0).
            view.InitPos = TargetStart - new Vector3(2, 0, 0);
            view.EqualizerFly = Prefabs.Child(go, "EqualizerFly").AddComponent<ParticleSystem>();
            return go;
        }

        /// <summary>
        /// Each star object gets a bare ParticleSystem and a StarParticleView. Build makes two of
        /// them.
        /// </summary>
        static GameObject Stars(string name)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<ParticleSystem>();
            go.AddComponent<StarParticleView>();
            return go;
        }
    }
}
