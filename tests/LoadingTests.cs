/*
 * Tests the Loading scene and what it rests on: a fading loading text, the audio analysis that
 * turns a clip into runways of taps, the runway model's hand-out order, and folder listing. Beats
 * builds synthetic clips with short tone bursts at chosen seconds. Analyse runs an AudioAnalysis
 * on such a clip, blocks until its completion event fires and returns the filled RunwayModel. The
 * runway tests then map each tap's distance back to seconds and check it against the beat times.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TorvoNo;
using TorvoNo.MVC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The Loading scene and the rules it rests on: the analysis, the runway model, LoadFile.</summary>
    public class LoadingTests
    {
        [Fact]
        public void TheLoadingTextFadesOutAndIn()
        {
            Play.Setup();
            Play.Load("Loading");
            Text text = Play.Find<Loading>().GetComponent<Text>();
            // The three runs trace one fade cycle: about half alpha at 0.75 s, almost gone at 1.5
            // s, and back near full 1.5 s later.
            Host.Run(0.75f);
            Assert.InRange(text.color.a, 0.4f, 0.6f);
            Host.Run(0.75f);
            Assert.InRange(text.color.a, 0, 0.05f);
            Host.Run(1.5f);
            Assert.InRange(text.color.a, 0.95f, 1);
        }

        /// <summary>
        /// Builds a mono 44.1 kHz clip of the given length, silent except for a 0.1 s, 660 Hz sine
        /// burst starting at each beat time. Each burst must end inside the clip, or the write
        /// indexes past the array and throws.
        /// </summary>
        static AudioClip Beats(float seconds, IEnumerable<float> beats)
        {
            const int rate = 44100;
            float[] data = new float[(int)(seconds * rate)];
            int n = 0;
            foreach (float beat in beats)
            {
                // Amplitude cycles over five steps so the beats differ in loudness: the first beat
                // gets 0.3, the fifth 0.9, the sixth 0.3 again.
                float amplitude = 0.3f + 0.15f * (n++ % 5);
                for (int i = 0; i < rate / 10; i++)
                {
                    // A beat at 2 s starts at sample 88200, and its burst fills the next 4410
                    // samples.
                    data[(int)(beat * rate) + i] = amplitude * (float)Math.Sin(2 * Math.PI * 660 * i / rate);
                }
            }
            AudioClip clip = AudioClip.Create("beats", data.Length, 1, rate, false);
            clip.SetData(data, 0);
            return clip;
        }

        static RunwayModel Analyse(AudioClip clip)
        {
            return Analyse(clip, new AudioAnalysis());
        }

        /// <summary>
        /// The completion handler is hooked before StartAnalysis so a completion raised once the
        /// analysis runs is not missed. This thread then blocks on the event for up to 30 s, and a
        /// run that takes longer fails the test. Passing the analysis in lets one test reuse it for
        /// two clips.
        /// </summary>
        static RunwayModel Analyse(AudioClip clip, AudioAnalysis analysis)
        {
            RunwayModel model = new RunwayModel();
            ManualResetEvent done = new ManualResetEvent(false);
            analysis.Clip = clip;
            analysis.Runway = model;
            analysis.AnalysisCompleteEvent += () => done.Set();
            Assert.True(analysis.StartAnalysis());
            Assert.True(done.WaitOne(30000));
            return model;
        }

        [Fact]
        public void LoudBeatsBecomeRunwaysOfTapsPastTheHead()
        {
            // 29 beats at 2, 4, … 58 s, all ending well inside the 60 s clip.
            float[] beats = Enumerable.Range(1, 29).Select(i => i * 2f).ToArray();
            List<RunwayData> runways = Analyse(Beats(60, beats)).RunwayList;
            Assert.Equal(RunwayType.Head, runways[0].RunwayType);
            // The analysis opens with a Head runway at distance −10, size 24.
            Assert.Equal(-10, runways[0].Distance);
            Assert.Equal(24, runways[0].Size);
            Assert.True(runways.Count >= 2);
            for (int i = 1; i < runways.Count; i++)
            {
                Assert.True(runways[i].Distance > runways[i - 1].Distance);
                foreach (TappingData tap in runways[i].TappingDatas)
                {
                    // Converts distance back to seconds as (distance − 14) / 4, so distance 22 is
                    // 2 s. Each tap must land within 0.2 s after some beat, which ties every tap
                    // to a burst.
                    float time = (tap.Distance - 14) / 4;
                    Assert.Contains(beats, b => time >= b && time <= b + 0.2f);
                }
            }
            Assert.Equal(50, runways[runways.Count - 1].Size);
        }

        [Fact]
        public void AOneTapRunwayHandsItsTapToTheFrontOfTheNext()
        {
            // Beats 30 s apart make runways of one tap each, so each is merged into the next.
            List<RunwayData> runways = Analyse(Beats(100, new[] { 5f, 35, 65, 95 })).RunwayList;
            Assert.Equal(3, runways.Count);
            // Runway 1 begins just before the merged beat at 5 s, which is then taken off its
            // front, and ends at its own beat at 35 s.
            Assert.InRange(runways[1].Distance, 5 * 4 + 14 - 1, 5.2f * 4 + 14 - 1);
            // Its one tap is its own beat: 35 s maps to distance 154, or up to 154.8 for 35.2 s.
            TappingData end = Assert.Single(runways[1].TappingDatas);
            Assert.InRange(end.Distance, 35 * 4 + 14, 35.2f * 4 + 14);
            // Distance plus Size equals that tap to three decimals, so the runway ends exactly on
            // its last tap.
            Assert.Equal(end.Distance, runways[1].Distance + runways[1].Size, 3);
        }

        [Fact]
        public void ASilentClipGivesOnlyTheHeadEvenAfterALoudOne()
        {
            // Reusing one analysis shows that runways found for the loud clip do not carry over
            // into the next run.
            AudioAnalysis analysis = new AudioAnalysis();
            Assert.True(Analyse(Beats(30, Enumerable.Range(1, 14).Select(i => i * 2f)), analysis).RunwayList.Count >= 2);
            // Ten seconds of two-channel zeros leave only the head.
            Assert.Single(Analyse(AudioClip.Create("silence", 44100 * 10, 2, 44100, false), analysis).RunwayList);
        }

        [Fact]
        public void AnalysisWithoutAClipDoesNotStart()
        {
            Assert.False(new AudioAnalysis { Runway = new RunwayModel() }.StartAnalysis());
        }

        [Fact]
        public void TheRunwayModelHandsOutThreeThenOneAtATime()
        {
            RunwayModel model = new RunwayModel();
            RunwayData[] all = Enumerable.Range(0, 5).Select(i => new RunwayData { index = i }).ToArray();
            RunwayData[] init = null;
            Assert.False(model.GetInitRunway(ref init));
            foreach (RunwayData data in all) model.AddRunwayData(data);
            Assert.True(model.GetInitRunway(ref init));
            // The initial hand-out is the first three runways, in order.
            Assert.Equal(all.Take(3), init);
            RunwayData current;
            Assert.True(model.GetCurrentRunway(out current));
            // Current trails the next runway by two: after the initial three, current is index 1
            // and the next calls give 3, then 4, each step moving both.
            Assert.Same(all[1], current);
            RunwayData next;
            Assert.True(model.GetNextRunway(out next));
            Assert.Same(all[3], next);
            Assert.True(model.GetNextRunway(out next));
            Assert.Same(all[4], next);
            Assert.False(model.IsLastRunway());
            Assert.False(model.GetNextRunway(out next));
            // A failed step still moves both indices.
            Assert.True(model.IsLastRunway());
            Assert.True(model.GetCurrentRunway(out current));
            Assert.Same(all[4], current);
            Assert.False(model.GetNextRunway(out next));
            // The second failed step moves current past the end too, so it fails as well.
            Assert.False(model.GetCurrentRunway(out current));
        }

        [Fact]
        public void LoadFileListsFoldersAndMp3FilesAndThrowsForAMissingFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "a.mp3"), "");
            File.WriteAllText(Path.Combine(folder, "b.wav"), "");
            try
            {
                DirectoryInfo[] directories;
                FileInfo[] files;
                Assert.True(LoadFile.GetFile(folder, out directories, out files));
                Assert.Equal(new[] { "sub" }, directories.Select(d => d.Name));
                // The .wav file is left out; only the subfolder and the .mp3 are listed.
                Assert.Equal(new[] { "a.mp3" }, files.Select(f => f.Name));
                // A missing folder throws DirectoryNotFoundException instead of returning false.
                Assert.Throws<DirectoryNotFoundException>(() => LoadFile.GetFile(Path.Combine(folder, "none"), out directories, out files));
            }
            finally
            {
                // The recursive delete in finally removes the tree even when an assert above
                // fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
