/*
 * These tests drive the Start scene by clicking labels and stepping frames, then check the music
 * model, the scene name and the log. Each test creates its own folder under the loader's root path
 * and fills it with a subfolder, a hidden folder, an mp3 copied from the test data, a hidden mp3
 * and a text file. It then resets the engine and loads Start, and Dispose deletes the folder.
 * Picking a file or built-in song moves to Loading, and the loading tests pump frames until Game
 * appears.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using TorvoNo;
using TorvoNo.MVC;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The Start scene as the player drives it.</summary>
    public class StartTests : IDisposable
    {
        readonly string _folder;
        /// <summary>
        /// The random eight-character suffix gives each test's folder its own name, so it shows as
        /// a distinct label in the root listing.
        /// </summary>
        readonly string _name = "tests-" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public StartTests()
        {
            // The folder goes under the loader's root path, so the Custom Songs browser lists it.
            _folder = Path.Combine(LoadFile.GetRootPath(), _name);
            Directory.CreateDirectory(Path.Combine(_folder, "Album"));
            Directory.CreateDirectory(Path.Combine(_folder, ".secret"));
            File.Copy(Play.Data("short.mp3"), Path.Combine(_folder, "a.mp3"));
            // The dot-named entries and the text file are there to be filtered out: the expected
            // labels below omit them.
            File.WriteAllText(Path.Combine(_folder, ".b.mp3"), "");
            File.WriteAllText(Path.Combine(_folder, "notes.txt"), "");
            Play.Setup();
            Play.Load("Start");
        }

        public void Dispose() => Directory.Delete(_folder, true);

        void OpenFolder()
        {
            Assert.True(Scenes.Click("Custom Songs"));
            // Half a second of game time lets the menu switch finish before the folder label is
            // clicked.
            Host.Run(0.5f);
            Assert.True(Scenes.Click(_name));
        }

        [Fact]
        public void BrowsingListsFoldersAndMp3sOpensAFolderAndGoesBack()
        {
            Assert.True(Scenes.Click("Custom Songs"));
            Host.Run(0.5f);
            Assert.Contains(_name, Scenes.Labels());
            Assert.True(Scenes.Click(_name));
            Assert.Equal(new[] { "..", "Album", "Back", "a.mp3" }, Scenes.Labels().OrderBy(l => l, StringComparer.Ordinal));
            // The content height follows three list rows at 100 each, less 600: 300 − 600 = −300.
            Assert.Equal(3 * 100 - 600, Play.Named("Content").GetComponent<RectTransform>().sizeDelta.y);
            // A folder that can no longer be read leaves the listing as it was.
            Directory.Delete(Path.Combine(_folder, "Album"));
            Assert.True(Scenes.Click("Album"));
            Assert.Equal(new[] { "..", "Album", "Back", "a.mp3" }, Scenes.Labels().OrderBy(l => l, StringComparer.Ordinal));
            // Going up returns to the root, where the test folder is listed again and no ".."
            // entry appears.
            Assert.True(Scenes.Click(".."));
            Assert.Contains(_name, Scenes.Labels());
            Assert.DoesNotContain("..", Scenes.Labels());
        }

        [Fact]
        public void PickingAFileKeepsItsPathAndLoadsLoading()
        {
            OpenFolder();
            Assert.True(Scenes.Click("a.mp3"));
            Assert.Equal(Path.Combine(_folder, "a.mp3"), Model.GetSingleton<MusicModel>().CurrentMusicPath);
            Assert.Equal("Loading", Host.CurrentScene);
        }

        [Fact]
        public void PickingABuiltInSongStoresItsClipWithNoPath()
        {
            // Storing a stale path first shows that a built-in pick clears it, rather than just
            // leaving it unset.
            Model.GetSingleton<MusicModel>().CurrentMusicPath = "old";
            Assert.True(Scenes.Click("Default Songs"));
            Host.Run(0.5f);
            Assert.True(Scenes.Click("Trip"));
            Assert.Null(Model.GetSingleton<MusicModel>().CurrentMusicPath);
            Assert.Same(Resources.Load<AudioClip>("Audio/旅行的小径"), Model.GetSingleton<MusicModel>().CurrentAudioClip);
            Assert.Equal("Loading", Host.CurrentScene);
        }

        [Fact]
        public void MenusSlideAndFadeAndExitQuits()
        {
            Menus menus = Play.Find<Menus>();
            Vector3 center = menus.MainMenu.transform.position;
            Assert.True(Scenes.Click("Default Songs"));
            Host.Run(menus.Duration);
            // After one Duration, the main menu has moved left by Offset and the default menu sits
            // where the main menu was.
            Assert.Equal(center - new Vector3(menus.Offset, 0, 0), menus.MainMenu.transform.position);
            Assert.Equal(center, menus.DefaultMenu.transform.position);
            Assert.Equal(0, menus.MainMenu.GetComponent<CanvasGroup>().alpha);
            Assert.Equal(1, menus.DefaultMenu.GetComponent<CanvasGroup>().alpha);
            Assert.True(Scenes.Click("Back"));
            Host.Run(menus.Duration);
            Assert.Equal(center, menus.MainMenu.transform.position);
            Assert.Equal(0, menus.DefaultMenu.GetComponent<CanvasGroup>().alpha);
            Assert.True(Scenes.Click("Exit"));
            Assert.True(Host.QuitRequested);
        }

        [Fact]
        public void AChosenFileIsLoadedAndAnalysedThenGameLoads()
        {
            OpenFolder();
            Assert.True(Scenes.Click("a.mp3"));
            // Loading and analysis run on another thread, so frames are pumped in real time, for
            // up to 30 s, until Game is current.
            Assert.True(Play.UntilThreadDone(() => Host.CurrentScene == "Game"));
            RunwayData head = Model.GetSingleton<RunwayModel>().RunwayList[0];
            Assert.Equal(RunwayType.Head, head.RunwayType);
            // The copied clip is about three seconds long, checked to one decimal place.
            Assert.Equal(3, Model.GetSingleton<MusicModel>().CurrentAudioClip.length, 1);
            Assert.Empty(Play.Errors());
        }

        [Fact]
        public void AMissingFileIsLoggedAndNothingStarts()
        {
            OpenFolder();
            Assert.True(Scenes.Click("a.mp3"));
            // The file is deleted after the pick but before any frame runs, so the load itself
            // fails.
            File.Delete(Path.Combine(_folder, "a.mp3"));
            // Two seconds of game time give the failed load a chance to log its error while the
            // scene stays on Loading.
            Host.Run(2);
            Assert.Contains(Play.Errors(), e => e.StartsWith("LoadMusic Error:"));
            Assert.Equal("Loading", Host.CurrentScene);
        }

        [Fact]
        public void ABuiltInSongIsAnalysedFromItsStoredClip()
        {
            Assert.True(Scenes.Click("Default Songs"));
            Host.Run(0.5f);
            Assert.True(Scenes.Click("Alone"));
            Assert.True(Play.UntilThreadDone(() => Host.CurrentScene == "Game"));
            // The placeholder songs are silent, so only the head is built.
            Assert.Single(Model.GetSingleton<RunwayModel>().RunwayList);
        }
    }
}
