/*
 * Drives the example's Game scene through the Play and Host helpers on a four-runway course built
 * in this class. It checks runway spawning, the camera, tap and hold windows, misses, flight
 * heights, the equalizer and the ending, and it also tests CameraPath and
 * MovingTargetView.CheckResume directly. StartCourse fills RunwayModel and MusicModel, loads the
 * scene and caches the target and the horse, so the input and animation helpers work only after
 * StartCourse has run. Input is simulated by pressing and releasing the mouse button around Host
 * frames while the horse runs to given x positions.
 */
using System.Collections.Generic;
using System.Linq;
using Example;
using TorvoNo;
using TorvoNo.MVC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The Game scene from the example's builders, on a course made here.</summary>
    public class GameTests
    {
        /// <summary>
        /// StartCourse sets both fields, and the helpers below read them, so a scene test must call
        /// StartCourse first.
        /// </summary>
        GameObject _target;
        GameObject _horse;

        /// <summary>
        /// Every tap built here has Enable set. Size defaults to 0 for the point obstacles, and the
        /// tracks are given 4.
        /// </summary>
        static TappingData Tap(TappingType type, float distance, float size = 0, TappingMode mode = TappingMode.Single) =>
            new TappingData { TappingType = type, Distance = distance, Size = size, TappingMode = mode, Enable = true };

        /// <summary>
        /// RunwayType follows the index modulo 4, so runways 0 to 3 each get a different one of the
        /// first four values.
        /// </summary>
        static RunwayData Way(int index, float distance, float size, params TappingData[] taps)
        {
            RunwayData data = new RunwayData { index = index, RunwayType = (RunwayType)(index % 4), Distance = distance, Size = size };
            data.TappingDatas.AddRange(taps);
            return data;
        }

        /// <summary>
        /// Refreshes RunwayModel and adds four runways before Game loads, so the scene starts from
        /// this data. When firstTaps are given they replace runway 1's seven default taps. In that
        /// case wayEndMode is not used, because it only reaches the default way end at 104.
        /// musicSeconds sets the length of the click track that Play.Clicks generates.
        /// </summary>
        void StartCourse(float musicSeconds = 60, TappingMode wayEndMode = TappingMode.Single, params TappingData[] firstTaps)
        {
            Play.Setup();
            RunwayModel model = Model.GetSingleton<RunwayModel>();
            model.Refresh();
            model.AddRunwayData(Way(0, -10, 24));
            model.AddRunwayData(Way(1, 30, 75, firstTaps.Length > 0 ? firstTaps : new[] { Tap(TappingType.Parapet, 40),
                Tap(TappingType.Wall, 50), Tap(TappingType.LowTrack, 60, 4), Tap(TappingType.Sphere, 72),
                Tap(TappingType.MidTrack, 80, 4), Tap(TappingType.HighTrack, 92, 4), Tap(TappingType.WayEnd, 104, 0, wayEndMode) }));
            model.AddRunwayData(Way(2, 110, 20, Tap(TappingType.Parapet, 120), Tap(TappingType.WayEnd, 129)));
            model.AddRunwayData(Way(3, 135, 50, Tap(TappingType.Sphere, 150), Tap(TappingType.WayEnd, 184)));
            Model.GetSingleton<MusicModel>().CurrentAudioClip = Play.Clicks("music", musicSeconds);
            Play.Load("Game");
            _target = Play.Named("MovingTarget");
            _horse = Play.Named("Horse");
        }

        /// <summary>
        /// Fails the test, naming x in the message, if the horse's world x does not reach x within
        /// the limit of 60 passed to Play.Until.
        /// </summary>
        void RunTo(float x) => Assert.True(Play.Until(() => _horse.transform.position.x >= x, 60), "horse stuck before " + x);

        /// <summary>
        /// A tap is a press that lasts exactly one Host.Frame once the horse has reached x,
        /// followed by a release.
        /// </summary>
        void Tap(float x)
        {
            RunTo(x);
            Host.SetMouseButton(true);
            Host.Frame();
            Host.SetMouseButton(false);
        }

        /// <summary>
        /// Presses at from and keeps the button down while the horse runs on to to, so the hold
        /// spans that range of x.
        /// </summary>
        void Hold(float from, float to)
        {
            RunTo(from);
            Host.SetMouseButton(true);
            RunTo(to);
            Host.SetMouseButton(false);
        }

        /// <summary>
        /// The horse's Animator integer, which the tests compare with PlayerAniType values cast to
        /// int.
        /// </summary>
        int Animation => _horse.GetComponent<Animator>().GetInteger("animation");

        /// <summary>
        /// Only objects active in the hierarchy count. Each one contributes its first T, and
        /// objects without a T are dropped.
        /// </summary>
        static IEnumerable<T> All<T>() where T : Component =>
            Host.Objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c != null);

        /// <summary>
        /// Returns the first such object whose world x lies within 4 of x, and First fails the test
        /// if there is none. A view can sit away from its tap: the low track tapped at 60 is found
        /// by asking for 63.
        /// </summary>
        static GameObject Obstacle<T>(float x) where T : Component =>
            All<T>().Select(c => c.gameObject).First(go => Mathf.Abs(go.transform.position.x - x) < 4);

        /// <summary>
        /// Searches only direct children for the one named Interactive and returns its material
        /// colour.
        /// </summary>
        static Color InteractiveColor(GameObject go) => Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild).First(t => t.name == "Interactive").GetComponent<MeshRenderer>().material.color;

        /// <summary>
        /// The world x of each active runway in ascending order, so a test can compare the whole
        /// sequence.
        /// </summary>
        static IEnumerable<float> Centres() => All<RunwayView>().Select(v => v.transform.position.x).OrderBy(x => x);

        [Fact]
        public void TheCourseSpawnsThreeRunwaysAndShiftsAtEachWayEnd()
        {
            StartCourse();
            // The expected centres are each runway's Distance plus half its Size: -10+12 = 2,
            // 30+37.5 = 67.5 and 110+10 = 120. Runway 3 is not spawned yet.
            Assert.Equal(new[] { 2, 67.5f, 120 }, Centres());
            Assert.Equal(new Vector3(40, 3.137229f, 0), Obstacle<ParapetView>(40).transform.position);
            Assert.Equal(new Vector3(120, 3.137229f, 0), Obstacle<ParapetView>(120).transform.position);
            // Leaving runway 1's way end returns the head to the pool and spawns runway 3.
            Assert.True(Play.Until(() => Centres().Count() == 3 && Centres().First() > 2, 40));
            // Runway 3 joins at 135+25 = 160, and runway 0 is gone.
            Assert.Equal(new[] { 67.5f, 120, 160 }, Centres());
            // The target flies to runway 2's begin point, then runs on from it.
            Assert.True(Play.Until(() => Mathf.Abs(_target.transform.position.x - 111) < 0.2f, 5));
            float landed = _target.transform.position.x;
            Host.Run(1);
            // Moving more than 3 in one second shows that the target runs on after landing instead
            // of staying at the begin point.
            Assert.True(_target.transform.position.x > landed + 3);
        }

        [Fact]
        public void TheCameraFliesItsPathAndTheMovingTypesFollow()
        {
            StartCourse();
            GameSceneObjects objects = Play.Find<GameSceneObjects>();
            GameObject camera = objects.MainCamera;
            // At the start the camera sits on the first ahead point, within 0.1.
            Assert.True(Vector3.Distance(objects.CameraPosAhead1.transform.position, camera.transform.position) < 0.1f);
            Host.Run(2.5f);
            // With a precision of 1, both values are rounded to one decimal before they are
            // compared.
            Assert.Equal(17.5f, _target.transform.position.x, 1);
            Assert.True(Play.Until(() => _target.transform.position.x > 18.2f, 1));
            float x = _target.transform.position.x;
            Host.Run(1);
            // Under RunSlow the target moves 2.5 per second of Host time. Later, under Run, the
            // test expects 4.
            Assert.Equal(2.5f, _target.transform.position.x - x, 1);
            Assert.Equal((int)PlayerAniType.RunSlow, Animation);
            // By the time StarParticle2 turns off, StarParticle3 is off too and the animation has
            // changed to Run.
            Assert.True(Play.Until(() => !objects.StarParticle2.activeSelf, 1.5f));
            Assert.False(objects.StarParticle3.activeSelf);
            Assert.Equal((int)PlayerAniType.Run, Animation);
            Assert.True(AudioManager.CorrespondingGameObject.GetComponent<AudioSource>().isPlaying);
            Assert.True(Play.Logged("UpdateCurrentWayData"));
            Assert.Equal(60, camera.GetComponent<Camera>().fieldOfView);
            Vector3 travelled = _target.transform.position - GameScene.TargetStart;
            // Once its path is done, the camera keeps CameraPosBeside's offset: it sits at that
            // point plus however far the target has moved from GameScene.TargetStart.
            Assert.Equal(objects.CameraPosBeside.transform.position + travelled, camera.transform.position);
            x = _target.transform.position.x;
            Host.Run(1);
            Assert.Equal(4, _target.transform.position.x - x, 1);
        }

        [Fact]
        public void TapsInTheirWindowsPassEveryObstacle()
        {
            StartCourse();
            // Each tap comes 1.5 before its obstacle: 38.5 for the parapet at 40, 48.5 for the
            // wall at 50 and 71.5 for the sphere at 72.
            Tap(38.5f);
            Assert.Equal((int)PlayerAniType.Jump, Animation);
            Tap(48.5f);
            Assert.Equal((int)PlayerAniType.CrashWall, Animation);
            GameObject wall = Obstacle<WallView>(50);
            // Recorded just after the crash starts. By the end of the low track, the wall's first
            // grandchild has moved and faded to alpha 0.
            Vector3 brick = wall.transform.GetChild(0).GetChild(0).position;
            // The low track is tapped at 60 with size 4, and its end trigger is at 65.5, so
            // holding from 60.2 to 66 covers it. The hold is split at 61 so StandSlide can be
            // checked on the way.
            Hold(60.2f, 61);
            Assert.Equal((int)PlayerAniType.StandSlide, Animation);
            Hold(61, 66);
            Assert.NotEqual(brick, wall.transform.GetChild(0).GetChild(0).position);
            Assert.Equal(0, wall.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material.color.a);
            GameObject sphere = Obstacle<SphereView>(72);
            Tap(71.5f);
            Assert.False(sphere.activeSelf);
            // The same kind of hold gives Fly over the mid track at 80 and KneeSlide over the high
            // track at 92.
            Hold(80.2f, 81);
            Assert.Equal((int)PlayerAniType.Fly, Animation);
            Hold(81, 86);
            Hold(92.2f, 93);
            Assert.Equal((int)PlayerAniType.KneeSlide, Animation);
            Hold(93, 98);
            // A tap at 104.3, just past the way end at 104, shows the wing. The wing hides again
            // after the horse runs on past 106.
            Tap(104.3f);
            Assert.True(Play.Named("Wing").activeSelf);
            RunTo(106);
            Assert.True(Play.Until(() => !Play.Named("Wing").activeSelf, 5));
            Assert.Equal((int)PlayerAniType.Run, Animation);
            // Obstacles that were passed turn their Interactive child green, and no inner track
            // may be left grey.
            Assert.All(new[] { Obstacle<ParapetView>(40), wall }, go => Assert.Equal(TorvoNo.Resdef.Color.Green, InteractiveColor(go)));
            Assert.DoesNotContain(All<TrackInnerView>(), t => t.Interactive.GetComponent<MeshRenderer>().material.color == TorvoNo.Resdef.Color.Grey);
        }

        [Fact]
        public void MissesCollideOrFallTurnGreyAndResume()
        {
            // A resume waits for a tap more than 2 ahead that is not the runway's last.
            StartCourse(60, TappingMode.Single, Tap(TappingType.Parapet, 40), Tap(TappingType.Sphere, 80),
                Tap(TappingType.Sphere, 90), Tap(TappingType.WayEnd, 104));
            GameObject sphere = Obstacle<SphereView>(80);
            // With nothing tapped, the horse hits the parapet at 40 and stops between 39.5 and
            // 39.7.
            Assert.True(Play.Until(() => Animation == (int)PlayerAniType.ColideA, 15));
            Assert.InRange(_horse.transform.position.x, 39.5f, 39.7f);
            Assert.Equal(TorvoNo.Resdef.Color.Grey, InteractiveColor(Obstacle<ParapetView>(40)));
            float x = _horse.transform.position.x;
            // The horse stays in place for 2.5 after the collision, and Run comes back within the
            // next 1.5.
            Host.Run(2.5f);
            Assert.Equal(x, _horse.transform.position.x);
            Assert.True(Play.Until(() => Animation == (int)PlayerAniType.Run, 1.5f));
            Host.Frame();
            // One frame after the resume, the horse is more than 10 ahead of where it stopped, so
            // it was moved forward rather than running there.
            Assert.True(_horse.transform.position.x > x + 10);
            RunTo(82);
            Assert.Equal(TorvoNo.Resdef.Color.Grey, sphere.GetComponent<MeshRenderer>().material.color);
            // The way end at 104 is not tapped either, so the horse falls past 104, and running
            // resumes within 5.
            Assert.True(Play.Until(() => Animation == (int)PlayerAniType.Fall, 30));
            Assert.True(_horse.transform.position.x > 104);
            Assert.True(Play.Until(() => Animation == (int)PlayerAniType.Run, 5));
        }

        class HeightProbe : MonoBehaviour
        {
            public Transform Horse;
            public float Y;

            // Made after the horse, so it sees the height that the physics step works with.
            void FixedUpdate() => Y = Horse.position.y;
        }

        [Fact]
        public void TheMidFlyLiftAndLandingHoldThroughThePhysicsSteps()
        {
            StartCourse();
            HeightProbe probe = new GameObject("Probe").AddComponent<HeightProbe>();
            probe.Horse = _horse.transform;
            RunTo(80.2f);
            float ground = _horse.transform.position.y;
            Host.SetMouseButton(true);
            // Holding over the mid track for 0.24 lifts the horse by 0.4 to 0.79, as seen in the
            // physics step.
            Host.Run(0.24f);
            Assert.InRange(probe.Y, ground + 0.4f, ground + 0.79f);
            Assert.True(Play.Until(() => Animation == (int)PlayerAniType.Run, 10));
            // Once Run is back with the button still down, 0.24 later the horse is lower, 0.01 to
            // 0.4 above the ground, so holding does not keep the lift.
            Host.Run(0.24f);
            Assert.InRange(probe.Y, ground + 0.01f, ground + 0.4f);
            Host.SetMouseButton(false);
            Host.Run(0.5f);
            // After the release, the horse is back on the ground, to three decimals, within 0.5.
            Assert.Equal(ground, _horse.transform.position.y, 3);
        }

        [Fact]
        public void TheEqualizerFollowsDancesLeavesAndComesBack()
        {
            StartCourse();
            GameObject equalizer = Play.Find<GameSceneObjects>().Equalizer;
            LineVisualizerEx line = equalizer.GetComponent<LineVisualizerEx>();
            GameObject fly = equalizer.GetComponent<LineEqualizerView>().EqualizerFly.gameObject;
            // The equalizer's x offset from the target, which the test expects it to keep while it
            // follows.
            float offset = equalizer.transform.position.x - _target.transform.position.x;
            Vector3 point = line.PointObjects[1].transform.localPosition;
            Host.Run(4);
            Assert.Equal(offset, equalizer.transform.position.x - _target.transform.position.x, 3);
            // Point 1 of the line stays still for the first 4, then rises by more than 0.5 within
            // the next 2.
            Assert.Equal(point, line.PointObjects[1].transform.localPosition);
            Host.Run(2);
            Assert.True(line.PointObjects[1].transform.localPosition.y > point.y + 0.5f);
            // The fly hides only after the target passes 104.5, near runway 1's way end, and shows
            // again past 110, where runway 2 begins.
            Assert.True(Play.Until(() => !fly.activeSelf, 30));
            Assert.True(_target.transform.position.x > 104.5f);
            Assert.True(Play.Until(() => fly.activeSelf, 5));
            Assert.True(_target.transform.position.x > 110);
        }

        [Fact]
        public void OnTheLastRunwayTheMusicEndsTheCurtainFallsAndStartLoads()
        {
            // Music of 40 ends while the horse is on the last runway, which begins at 135.
            StartCourse(40);
            Image curtain = Play.Find<CurtainView>().GetComponent<Image>();
            AudioSource music = AudioManager.CorrespondingGameObject.GetComponent<AudioSource>();
            Assert.True(Play.Until(() => Animation == (int)PlayerAniType.Walk && _target.transform.position.x > 135, 40));
            Assert.True(music.isPlaying);
            // The curtain's alpha must reach 0.8, with 1e-4 of slack for float error. By then the
            // music has stopped, and the Start scene is expected within 1.
            Assert.True(Play.Until(() => curtain.color.a >= 0.8f - 1e-4f, 20));
            Assert.False(music.isPlaying);
            Assert.True(Play.Until(() => Host.CurrentScene == "Start", 1));
        }

        [Fact]
        public void RunwaysAndTracksPlaceTheirTriggersFromDistanceAndSize()
        {
            // Series mode on runway 1's way end gives that runway's Interactive the hold material
            // checked below.
            StartCourse(wayEndMode: TappingMode.Series);
            RunwayView second = All<RunwayView>().First(v => v.transform.position.x == 120);
            // Runway 2 lies at 110 with size 20. It is scaled 20 wide, and its begin point is at
            // 111 and active. Its way end tapped at 129 puts the way-end trigger at 129.75 and the
            // equalizer trigger at 129.9, checked to four decimals.
            Assert.Equal(20, second.Runway.transform.localScale.x);
            Assert.Equal(111, second.WayBeginPoint.transform.position.x);
            Assert.True(second.WayBeginPoint.activeSelf);
            Assert.Equal(129.75f, second.WayEndTrigger.transform.position.x);
            Assert.Equal(129.9f, second.LineEqualizerTrigger.transform.position.x, 4);
            RunwayView first = All<RunwayView>().First(v => v.transform.position.x == 67.5f);
            // Runway 1's begin point is inactive, unlike runway 2's.
            Assert.False(first.WayBeginPoint.activeSelf);
            Assert.StartsWith("Materials/Shader Forge_InteractiveHold", first.Interactive.GetComponent<MeshRenderer>().material.name);
            // The low track, tapped at 60 with size 4, sits at 63 and 3.75 high, scaled 3 wide,
            // with its good trigger at 60 and its end trigger at 65.5.
            TrackView low = Obstacle<TrackView>(63).GetComponent<TrackView>();
            Assert.Equal(new Vector3(63, 3.75f, 0), low.transform.position);
            Assert.Equal(3, low.Track.transform.localScale.x);
            Assert.Equal(60, low.GoodTrigger.transform.position.x);
            Assert.Equal(65.5f, low.EndTrigger.transform.position.x);
        }

        [Fact]
        public void TheWindowEmptiesItsNextSlotWhenNoRunwayFollows()
        {
            StartCourse();
            // Removing runway 3 after the scene has loaded leaves nothing to spawn once runway 1's
            // way end is passed.
            Model.GetSingleton<RunwayModel>().RunwayList.RemoveAt(3);
            Assert.True(Play.Until(() => Centres().First() > 2, 40));
            Assert.Equal(new[] { 67.5f, 120 }, Centres());
            // When the window moves on again, it logs that the next runway is null and keeps only
            // runway 2.
            Assert.True(Play.Until(() => Play.Logged("next runway is null"), 20));
            Assert.Equal(new[] { 120f }, Centres());
        }

        [Fact]
        public void TheCameraPathReportsEachItemItLeavesAndPinsToTheLast()
        {
            Play.Setup();
            GameObject go = new GameObject("Camera");
            // Drives CameraPath directly, with no scene, one Moving call per step.
            CameraPath path = new CameraPath { Transform = go.transform, Camera = go.AddComponent<Camera>() };
            List<int> reached = new List<int>();
            path.CameraPointReachEvent += reached.Add;
            // Items sit at x 0, 10 and 20 with a field of view of x+10. The first two take 0.1 to
            // move, and the last takes 1.
            path.InitPath(new[] { 0f, 10, 20 }.Select(x => new CameraPathItem
            {
                Position = new Vector3(x, 0, 0), Rotation = Quaternion.identity, MovingTime = x < 20 ? 0.1f : 1, FieldOfView = x + 10,
            }).ToArray());
            path.Moving(Vector3.zero);
            path.Moving(Vector3.zero);
            // After two steps, x is 2 and the field of view is 12, a fifth of the way from item 0
            // to item 1 in both.
            Assert.Equal(2, go.transform.position.x, 3);
            Assert.Equal(12, path.Camera.fieldOfView, 3);
            for (int i = 0; i < 4; i++) path.Moving(Vector3.zero);
            // Arriving at item 1 reports index 1, and item 0 is never reported.
            Assert.Equal(new[] { 1 }, reached);
            Assert.Equal(10, go.transform.position.x, 3);
            for (int i = 0; i < 5; i++) path.Moving(Vector3.zero);
            Assert.Equal(new[] { 1, 2 }, reached);
            // Item 2 has been reported, and its field of view of 30 is reached exactly.
            Assert.Equal(30, path.Camera.fieldOfView);
            // With the path finished, two Moving calls with an offset of 1 on x leave the camera
            // at 22, two past the last item, and nothing more is reported.
            path.Moving(new Vector3(1, 0, 0));
            path.Moving(new Vector3(1, 0, 0));
            Assert.Equal(new Vector3(22, 0, 0), go.transform.position);
            Assert.Equal(new[] { 1, 2 }, reached);
        }

        [Fact]
        public void ResumeWaitsForATapAheadWhoseTapBeforeIsBehind()
        {
            Play.Setup();
            Scenes.Contex<GameContex>();
            MovingTargetView target = new GameObject("Target").AddComponent<MovingTargetView>();
            int resumes = 0;
            // Counts Resume events through a ProbeView's Mediator.
            new GameObject("Probe").AddComponent<ProbeView>().GetComponent<Mediator>().AddListener(PlayerEvent.Resume, p => resumes++);
            Host.Frame();
            RunwayData data = Way(1, 0, 20, Tap(TappingType.Parapet, 6), Tap(TappingType.Wall, 9.5f), Tap(TappingType.WayEnd, 12));

            // Walking at 1 from x = 5, the tap at 9.5 counts once the tap at 6 is behind.
            target.transform.position = new Vector3(5, 0, 0);
            target.CheckResume(data);
            // After 1.3 there is no resume yet, and by 1.8 there is exactly one.
            Host.Run(1.3f);
            Assert.Equal(0, resumes);
            Host.Run(0.5f);
            Assert.Equal(1, resumes);

            // The last tap never counts.
            target.transform.position = new Vector3(8, 0, 0);
            // From 8, the tap at 9.5 is only 1.5 ahead and the tap at 12 is the last, so no resume
            // comes within 2.
            target.CheckResume(data);
            Host.Run(2);
            Assert.Equal(1, resumes);

            // With null data a resume still comes within 0.6, which makes two in all.
            target.CheckResume(null);
            Host.Run(0.6f);
            Assert.Equal(2, resumes);
        }
    }
}
