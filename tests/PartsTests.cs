/*
 * Tests scene components by building them on bare GameObjects and driving frames, time, input and
 * assets through Host. The constructor calls Play.Setup so every test starts from a set-up host.
 * Tone makes a clip for sounds that must not come from assets. Covered are AudioManager's music
 * and sound sources, the spectrum-driven LineVisualizer, scene switching, animator parameter
 * strings, small timer and input parts, the wheel example, the post-processing material cache,
 * resource loading, crash bricks and HDR colour intensity.
 */
using System;
using System.Globalization;
using System.Linq;
using TorvoNo;
using TorvoNo.DoTween;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;
using ClipType = TorvoNo.Resdef.Audio.ClipType;

namespace Tests
{
    /// <summary>The parts a scene designer puts on objects, driven as Unity drives them.</summary>
    public class PartsTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this setup runs before every
        /// test.
        /// </summary>
        public PartsTests()
        {
            Play.Setup();
        }

        /// <summary>
        /// Mono 44.1 kHz: a 700 Hz and a 3000 Hz sine summed and halved, so samples stay within
        /// −1..1.
        /// </summary>
        static AudioClip Tone(string name, float seconds)
        {
            const int rate = 44100;
            float[] data = new float[(int)(seconds * rate)];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (float)(Math.Sin(2 * Math.PI * 700 * i / rate) + Math.Sin(2 * Math.PI * 3000 * i / rate)) / 2;
            }
            AudioClip clip = AudioClip.Create(name, data.Length, 1, rate, false);
            clip.SetData(data, 0);
            return clip;
        }

        [Fact]
        public void AudioManagerPlaysSetsPausesAndPlaysAtAPoint()
        {
            AudioSource music = AudioManager.PlayMusic(ClipType.Trip, true, 0.5f);
            AudioSource sound = AudioManager.PlaySound(Tone("beep", 1));
            // Music plays on the manager's own object, while the sound gets another source.
            Assert.Same(AudioManager.CorrespondingGameObject, music.gameObject);
            Assert.Equal("Trip", music.clip.name);
            Assert.True(music.isPlaying && music.loop && sound.isPlaying);
            AudioManager.SetMusicVolume(0.2f);
            Assert.Equal(0.2f, music.volume);
            // The music volume reaches only music; the sound keeps volume 1.
            Assert.Equal(1, sound.volume);
            AudioManager.PauseMusic(ClipType.Trip, true);
            Assert.False(music.isPlaying);
            // Asking for other music while Trip is paused gets a different source, so Trip's clip
            // stays in place to resume.
            Assert.NotSame(music, AudioManager.PlayMusic(ClipType.Alone));
            AudioManager.PauseMusic(ClipType.Trip, false);
            Assert.True(music.isPlaying);
            Assert.Equal("Trip", music.clip.name);
            AudioManager.PlaySoundAtPoint(ClipType.Silver, new Vector3(1, 2, 3));
            // Playing at a point leaves an object at that position carrying an AudioSource.
            Assert.NotNull(Host.Objects.FirstOrDefault(go => go.transform.position == new Vector3(1, 2, 3) && go.GetComponent<AudioSource>() != null));
            // 1.1 s outlasts the 1 s beep, so its source has stopped.
            Host.Run(1.1f);
            Assert.False(sound.isPlaying);
        }

        [Fact]
        public void AudioManagerReusesAStoppedSourceAndTakesOverTheLastWhenFull()
        {
            AudioSource first = AudioManager.PlaySound(Tone("short", 0.1f));
            // 0.2 s outlasts the 0.1 s tone, so the first source is stopped and free again.
            Host.Run(0.2f);
            Assert.Same(first, AudioManager.PlaySound(ClipType.Alone, true));
            // 19 more looping sounds get 19 distinct sources, none of them the reused one, so 20
            // sources play at once.
            AudioSource[] sources = Enumerable.Range(0, 19).Select(i => AudioManager.PlaySound(ClipType.Alone, true)).ToArray();
            Assert.Equal(19, sources.Distinct().Count());
            Assert.DoesNotContain(first, sources);
            AudioSource taken = AudioManager.PlaySound(ClipType.Trip);
            // With all 20 busy, the next sound takes over the last one made and replaces its clip
            // with Trip.
            Assert.Same(sources[18], taken);
            Assert.Equal("Trip", taken.clip.name);
        }

        [Fact]
        public void MuteHoldsBeforeAndAfterAKindHasASource()
        {
            AudioManager.Instance.Init();
            AudioManager.SetMusicMute(true);
            // Muting before any music source exists still blocks PlayMusic, which returns null.
            Assert.Null(AudioManager.PlayMusic(ClipType.Alone));
            AudioManager.SetMusicMute(false);
            AudioSource music = AudioManager.PlayMusic(ClipType.Alone);
            AudioManager.SetMusicMute(true);
            // Once a music source exists, muting sets its mute flag, and later PlayMusic calls
            // return null.
            Assert.True(music.mute);
            Assert.Null(AudioManager.PlayMusic(ClipType.Trip));
            // Music mute does not reach sounds.
            Assert.NotNull(AudioManager.PlaySound(ClipType.Trip));
            AudioManager.SetMusicMute(false);
        }

        [Fact]
        public void LoadClipLogsAndGivesNullForAMissingClip()
        {
            Host.Reset();
            Assert.Null(AudioManager.LoadClip(ClipType.Alone));
            // After Host.Reset the Alone clip cannot be found, so LoadClip returns null and logs
            // an error naming the clip type.
            Assert.Contains(Play.Errors(), e => e.Contains("Can not load audioClip:Alone"));
        }

        /// <summary>
        /// Registers the given clip as the Alone asset and builds a LineVisualizer with four
        /// points, which plays that clip in a loop on the manager's object. It then runs one second
        /// and returns point 1's height, which the caller compares between a silent and a loud
        /// clip.
        /// </summary>
        static float PointHeight(AudioClip alone)
        {
            Play.Setup();
            Host.AddAsset("Audio/Alone", alone);
            GameObject go = new GameObject("Visualizer");
            // The object stays inactive while fields are set, because Unity defers Awake and
            // OnEnable until activation, so the visualizer starts with every reference filled.
            go.SetActive(false);
            LineVisualizer line = go.AddComponent<LineVisualizer>();
            line.PointObjects = Enumerable.Range(0, 4).Select(i => new GameObject("P" + i)).ToArray();
            line.HeadBeginPoint = new GameObject("HeadBegin");
            line.HeadEndPoint = new GameObject("HeadEnd");
            line.MeshLines = new GameObject("MeshLines");
            line.StartPos = new Vector3(0, 1.4f, 0);
            go.SetActive(true);
            Host.Frame();
            // Head, the joins between the points and the two tail lines.
            Assert.Equal(4 + 3, line.MeshLines.transform.childCount);
            Assert.True(line.MeshLines.transform.GetChild(0).GetComponent<MeshFilter>().mesh.vertices.Length > 0);
            AudioSource source = AudioManager.CorrespondingGameObject.GetComponent<AudioSource>();
            // The visualizer reads its spectrum from the manager's source, looping the given clip.
            Assert.True(source.isPlaying && source.loop && source.clip == alone);
            Host.Run(1);
            return line.PointObjects[1].transform.localPosition.y;
        }

        [Fact]
        public void LineVisualizerLaysOutItsLinesAndMovesWithTheSpectrum()
        {
            float quiet = PointHeight(AudioClip.Create("Alone", 44100, 1, 44100, false));
            float loud = PointHeight(Play.Clicks("Alone", 1));
            // Loud clicks must lift the point more than half a unit above silence.
            Assert.True(loud > quiet + 0.5f, $"loud {loud} quiet {quiet}");
        }

        [Fact]
        public void SceneManagerLoadsByTypeStepsOnAndIgnoresAnIndexOutOfRange()
        {
            TorvoNo.SceneManager.LoadScene(TorvoNo.Resdef.Scene.Type.Loading);
            Host.Frame();
            Assert.Equal("Loading", Host.CurrentScene);
            // Types 3 and −1 are out of range, so neither load changes the scene.
            TorvoNo.SceneManager.LoadScene((TorvoNo.Resdef.Scene.Type)3);
            TorvoNo.SceneManager.LoadScene((TorvoNo.Resdef.Scene.Type)(-1));
            Host.Frame();
            Assert.Equal("Loading", Host.CurrentScene);
            TorvoNo.SceneManager.LoadNext();
            Host.Frame();
            // LoadNext from Loading moves on to Game.
            Assert.Equal("Game", Host.CurrentScene);
            // A new mode starts again from its first scene, so the next one is Loading.
            TorvoNo.SceneManager.Instance.Mode = TorvoNo.Resdef.Scene.Mode.Normal;
            TorvoNo.SceneManager.LoadNext();
            Host.Frame();
            Assert.Equal("Loading", Host.CurrentScene);
        }

        [Fact]
        public void AnimatorControllerSetsEveryAnimatorAndSwapsVisibility()
        {
            GameObject go = new GameObject("Controller");
            AnimatorController controller = go.AddComponent<AnimatorController>();
            controller.animators = new[] { new GameObject("A").AddComponent<Animator>(), new GameObject("B").AddComponent<Animator>() };
            // A device whose culture writes a decimal comma still reads the dot.
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            comma.NumberFormat.NumberGroupSeparator = ".";
            CultureInfo.CurrentCulture = comma;
            try
            {
                // Values are written as "name,value", and 1.5 is still read with a dot under a
                // culture that uses a decimal comma.
                controller.SetFloat("speed,1.5");
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            // A semicolon also works as the separator.
            controller.SetInt("level;3");
            controller.SetBool("on,True");
            // A trigger takes a name only, and GetBool then reads it as set.
            controller.SetTrigger("jump");
            foreach (Animator animator in controller.animators)
            {
                Assert.Equal(1.5f, animator.GetFloat("speed"));
                Assert.Equal(3, animator.GetInteger("level"));
                Assert.True(animator.GetBool("on"));
                Assert.True(animator.GetBool("jump"));
            }
            // SwapVisibility flips the active flag of the object it is given.
            controller.SwapVisibility(go);
            Assert.False(go.activeSelf);
            controller.SwapVisibility(go);
            Assert.True(go.activeSelf);
        }

        [Fact]
        public void AnimatorControllerRejectsAMissingOrWrongValue()
        {
            AnimatorController controller = new GameObject("Controller").AddComponent<AnimatorController>();
            controller.animators = new Animator[0];
            // "level" has no value part after splitting, so reading it throws.
            Assert.Throws<IndexOutOfRangeException>(() => controller.SetInt("level"));
            // Values that fail to parse throw FormatException even with no animators to set, so
            // parsing happens before any animator is touched.
            Assert.Throws<FormatException>(() => controller.SetBool("on,yes"));
            Assert.Throws<FormatException>(() => controller.SetInt("level,x"));
        }

        [Fact]
        public void RandomEmotionSetsAListedAnimationAndAnEmoTrigger()
        {
            Animator animator = new GameObject("Horse").AddComponent<Animator>();
            animator.gameObject.AddComponent<RandomEmotion>();
            Host.Frame();
            Assert.Contains(animator.GetInteger("animation"), new[] { 2, 6, 15, 16, 17, 18, 19, 20 });
            // One frame is enough for RandomEmotion to pick one of eight animation values and set
            // exactly one of emo1..emo9.
            Assert.Single(Enumerable.Range(1, 9), i => animator.GetBool("emo" + i));
        }

        [Fact]
        public void SwapperShowsTheFirstAndItsButtonStepsToTheNextWrapping()
        {
            GameObject go = new GameObject("Swapper");
            // Kept inactive until character is filled, so on enable only the first character is
            // shown.
            go.SetActive(false);
            Swapper swapper = go.AddComponent<Swapper>();
            swapper.character = Enumerable.Range(0, 3).Select(i => new GameObject("C" + i)).ToArray();
            go.SetActive(true);
            Assert.Equal(new[] { true, false, false }, swapper.character.Select(c => c.activeSelf));
            Host.MousePosition = new Vector3(Screen.width - 50, Screen.height - 50, 0);
            // Each click is a press frame followed by a release frame near the top-right corner.
            // Three clicks step 0→1→2 and wrap back to 0.
            for (int i = 0; i < 3; i++)
            {
                Host.SetMouseButton(true);
                Host.Frame();
                Host.SetMouseButton(false);
                Host.Frame();
            }
            Assert.Equal(0, swapper.index);
            Assert.Equal(new[] { true, false, false }, swapper.character.Select(c => c.activeSelf));
            // A press near the bottom-left corner misses the button and leaves the index alone.
            Host.MousePosition = new Vector3(10, 10, 0);
            Host.SetMouseButton(true);
            Host.Frame();
            Assert.Equal(0, swapper.index);
        }

        [Fact]
        public void DestroyForTimeDestroysAndDisableForTimeHides()
        {
            GameObject doomed = new GameObject("Doomed");
            doomed.AddComponent<DestroyForTime>().Time = 0.1f;
            GameObject hidden = new GameObject("Hidden");
            hidden.AddComponent<DisableForTime>().Time = 1;
            // After the first frame the timers are running and the doomed object still exists.
            Host.Frame();
            Assert.True(doomed != null);
            Host.Run(0.1f);
            // Unity's == null reports a destroyed object as null once its 0.1 s have passed.
            Assert.True(doomed == null);
            // The time is in seconds, and the hide is done on the main thread.
            Assert.True(hidden.activeSelf);
            Assert.True(Play.UntilThreadDone(() => !hidden.activeSelf));
        }

        [Fact]
        public void EnableCameraDepthSetsDepthOnlyWhenNoneIsSet()
        {
            Camera plain = new GameObject("Plain").AddComponent<EnableCameraDepthInForward>().GetComponent<Camera>();
            GameObject other = new GameObject("Other");
            other.AddComponent<Camera>().depthTextureMode = DepthTextureMode.DepthNormals;
            other.AddComponent<EnableCameraDepthInForward>();
            Host.Frame();
            // A camera with no depth mode gets Depth, while one already set to DepthNormals keeps
            // its mode.
            Assert.Equal(DepthTextureMode.Depth, plain.depthTextureMode);
            Assert.Equal(DepthTextureMode.DepthNormals, other.GetComponent<Camera>().depthTextureMode);
        }

        [Fact]
        public void InputExAnswersForAPressOnUiOnly()
        {
            Host.PointerOverUI = true;
            Host.SetMouseButton(true);
            Host.Frame();
            // True only on the frame the button goes down over UI; holding it into the next frame
            // gives false.
            Assert.True(InputEx.IsMouseDownOnGui());
            Host.Frame();
            Assert.False(InputEx.IsMouseDownOnGui());
            Host.SetMouseButton(false);
            // Release and step a frame so the next press counts as a new press.
            Host.Frame();
            Host.PointerOverUI = false;
            Host.SetMouseButton(true);
            Host.Frame();
            // A fresh press that is not over UI gives false.
            Assert.False(InputEx.IsMouseDownOnGui());
        }

        [Fact]
        public void QuitQuits()
        {
            Quit.QuitApp();
            // QuitApp's request is recorded by Host.
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void TheWheelTurnsArrowsIntoTorqueAndWritesTheClampedMotion()
        {
            GameObject wheel = new GameObject("Wheel");
            wheel.AddComponent<Rigidbody>();
            ExampleWheelController controller = wheel.AddComponent<ExampleWheelController>();
            controller.acceleration = 50;
            MeshRenderer renderer = wheel.AddComponent<MeshRenderer>();
            renderer.sharedMaterial = new Material((Shader)null);
            controller.motionVectorRenderer = renderer;
            Host.SetKey(KeyCode.UpArrow, true);
            Host.Frame();
            // Motion amount follows the wheel's spin: one frame of Up gives 0.01.
            Assert.Equal(0.01f, renderer.material.GetFloat("_MotionAmount"), 4);
            Host.Run(2);
            // After 2 s of Up with acceleration 50 the spin about x is −100, and the motion amount
            // is held at its 0.25 limit.
            Assert.Equal(-100, wheel.GetComponent<Rigidbody>().angularVelocity.x, 3);
            Assert.Equal(0.25f, renderer.material.GetFloat("_MotionAmount"));
            Host.SetKey(KeyCode.UpArrow, false);
            Host.SetKey(KeyCode.DownArrow, true);
            // 4.1 s of Down carries the spin back through zero and on to the −0.25 limit.
            Host.Run(4.1f);
            Assert.Equal(-0.25f, renderer.material.GetFloat("_MotionAmount"));
        }

        [Fact]
        public void MaterialFactoryCachesOneMaterialAShaderAndDisposesThem()
        {
            // The shader is registered under the same name Get looks up.
            Host.AddAsset("Hidden/Post FX/Bloom", new Shader("Hidden/Post FX/Bloom"));
            MaterialFactory factory = new MaterialFactory();
            Material bloom = factory.Get("Hidden/Post FX/Bloom");
            // The material is named "PostFX - " plus the last path segment, so "Hidden/Post
            // FX/Bloom" gives "PostFX - Bloom".
            Assert.Equal("PostFX - Bloom", bloom.name);
            Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
            // An unknown shader name throws ArgumentException.
            Assert.Throws<ArgumentException>(() => factory.Get("Hidden/None"));
            factory.Dispose();
            Host.Frame();
            // Dispose destroys the cached material, and after a frame Unity's == null reports it
            // gone.
            Assert.True(bloom == null);
            // The cache is emptied too, so the next Get builds a new material.
            Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
        }

        [Fact]
        public void ResourcesManagerLoadsTheInteractiveMaterial()
        {
            Material material;
            Assert.True(ResourcesManager.LoadMaterials(TorvoNo.Resdef.Materials.Type.InteractiveHold, out material));
            // The loaded material keeps the asset path as its name.
            Assert.Equal("Materials/Shader Forge_InteractiveHold", material.name);
            Host.Reset();
            // With assets cleared by Host.Reset, loading reports false.
            Assert.False(ResourcesManager.LoadMaterials(TorvoNo.Resdef.Materials.Type.InteractiveHold, out material));
        }

        [Fact]
        public void ACrashedBrickFliesAwayFromTheCentreAndRefreshPutsItBack()
        {
            GameObject left = new GameObject("Left");
            GameObject right = new GameObject("Right");
            CrashWallBrick[] bricks = new[] { left, right }.Select(go =>
            {
                go.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
                // Left starts at x −1 and right at +1, and both share Direction (1, 0, 0).
                go.transform.localPosition = new Vector3(go == left ? -1 : 1, 0, 0);
                return new CrashWallBrick
                {
                    BrickGO = go,
                    InitLocalPosition = go.transform.localPosition,
                    InitRotation = go.transform.rotation,
                    InitColor = Color.white,
                    Direction = new Vector3(1, 0, 0),
                };
            }).ToArray();
            foreach (CrashWallBrick brick in bricks) brick.Crash();
            Host.Run(0.8f);
            // After 0.8 s the left brick lies between −1.2 and −0.2 and the right between 1.8 and
            // 2.8, i.e. a shift of 0.8 along Direction plus up to one unit outward from the
            // centre.
            Assert.InRange(left.transform.position.x, -2 + 0.8f, -1 + 0.8f);
            Assert.InRange(right.transform.position.x, 1 + 0.8f, 2 + 0.8f);
            // By 0.8 s a crashed brick has faded to alpha 0.
            Assert.Equal(0, right.GetComponent<MeshRenderer>().material.color.a);
            Assert.False(right.transform.rotation == Quaternion.identity && left.transform.rotation == Quaternion.identity);
            // Refresh puts back the initial local position, rotation and colour.
            bricks[1].Refresh();
            Assert.Equal(new Vector3(1, 0, 0), right.transform.localPosition);
            Assert.True(right.transform.rotation == Quaternion.identity);
            Assert.Equal(Color.white, right.GetComponent<MeshRenderer>().material.color);
        }

        [Fact]
        public void HdrIntensityDoublesInGammaSpace()
        {
            Color color = new Color(0.21404114f, 0.5f, 0);
            TorvoNo.Resdef.Color.SetHdrIntensity(ref color, 1);
            // With intensity 1 the red channel ends at 1 within 0.001, and zero blue stays zero.
            Assert.Equal(1, color.r, 3);
            Assert.Equal(0, color.b);
            Color same = new Color(0.3f, 0.6f, 0.9f);
            TorvoNo.Resdef.Color.SetHdrIntensity(ref same, 0);
            // Intensity 0 leaves the colour unchanged.
            Assert.Equal(new Color(0.3f, 0.6f, 0.9f), same);
        }
    }
}
