// The host's scene builders: each makes the objects its scene holds, the Contex first.
using System.Collections.Generic;
using System.Linq;
using TorvoNo.MVC;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Example
{
    public static class Scenes
    {
        /// <summary>A fresh engine with the placeholder assets and the three scenes.</summary>
        public static void Setup()
        {
            Host.Reset();
            Assets.Add();
            Host.AddScene("Start", BuildStart);
            Host.AddScene("Loading", BuildLoading);
            Host.AddScene("Game", GameScene.Build);
        }

        /// <summary>
        /// Makes the object that carries the scene's Contex component, tagged with
        /// Contex.ContexName.
        /// </summary>
        public static GameObject Contex<T>() where T : TorvoNo.MVC.Contex
        {
            GameObject go = new GameObject("Contex");
            go.tag = TorvoNo.MVC.Contex.ContexName;
            go.AddComponent<T>();
            return go;
        }

        static void BuildStart()
        {
            Contex<StartContex>();
            GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
            Menus menus = new GameObject("Menus").AddComponent<Menus>();
            // The main menu starts at center with alpha 1. The other two panels sit menus.Offset
            // to the right with alpha 0, so Labels and Click skip their buttons until they are
            // shown.
            Vector3 center = new Vector3(540, 960, 0);
            Vector3 right = center + new Vector3(menus.Offset, 0, 0);
            menus.MainMenu = Panel("MainMenu", canvas, center, 1);
            menus.DefaultMenu = Panel("DefaultMenu", canvas, right, 0);
            menus.CustomMenu = Panel("CustomMenu", canvas, right, 0);

            // The file list hangs under CustomMenu, with a 1000 by 600 Content object that
            // LoadFileView receives.
            GameObject list = new GameObject("FileList", typeof(RectTransform));
            list.transform.SetParent(menus.CustomMenu.transform, false);
            GameObject content = new GameObject("Content", typeof(RectTransform));
            content.GetComponent<RectTransform>().sizeDelta = new Vector2(1000, 600);
            content.transform.SetParent(list.transform, false);
            LoadFileView view = list.AddComponent<LoadFileView>();
            view.Content = content;

            Button(menus.MainMenu, "Default Songs", menus.ShowDefaultMenu);
            Button(menus.MainMenu, "Custom Songs", menus.ShowCustomMenu);
            Button(menus.MainMenu, "Exit", menus.Exit);
            for (int i = 0; i < TorvoNo.Resdef.Audio.Audios.Length; i++)
            {
                // Each pass copies i into index. A lambda capturing i directly would see the
                // loop's final value, Audios.Length, for every button.
                int index = i;
                Button(menus.DefaultMenu, TorvoNo.Resdef.Audio.Audios[i].Name, () => view.PlayDefaultMusic(index));
            }
            Button(menus.DefaultMenu, "Back", menus.ShowMainMenu);
            Button(menus.CustomMenu, "Back", menus.ShowMainMenu);
        }

        static void BuildLoading()
        {
            Contex<LoadingContex>();
            AudioAnalysisView analysis = new GameObject("AudioAnalysis").AddComponent<AudioAnalysisView>();
            // The analysis clip is always the first built-in song, loaded by its path.
            analysis.Clip = Resources.Load<AudioClip>(TorvoNo.Resdef.Audio.Audios[0].Path);
            GameObject text = new GameObject("LoadingText", typeof(RectTransform));
            text.AddComponent<Text>().text = "Loading...";
            text.AddComponent<Loading>();
        }

        static GameObject Panel(string name, GameObject canvas, Vector3 position, float alpha)
        {
            GameObject panel = new GameObject(name, typeof(RectTransform));
            panel.transform.SetParent(canvas.transform, false);
            // The world position is set after parenting, so it does not depend on the canvas's
            // transform.
            panel.transform.position = position;
            panel.AddComponent<CanvasGroup>().alpha = alpha;
            return panel;
        }

        /// <summary>
        /// The label serves as the object's name and as its Text, which Labels and Click read to
        /// find the button.
        /// </summary>
        static void Button(GameObject panel, string label, UnityAction onClick)
        {
            GameObject go = new GameObject(label, typeof(RectTransform));
            go.transform.SetParent(panel.transform, false);
            go.AddComponent<Button>().onClick.AddListener(onClick);
            go.AddComponent<Image>();
            go.AddComponent<Text>().text = label;
        }

        /// <summary>Labels of the active buttons a player sees (no faded-out panel above them).</summary>
        public static List<string> Labels() => VisibleButtons().Select(b => b.GetComponent<Text>().text).ToList();

        /// <summary>
        /// Collects, in Host.Objects order, every active object with a Button, keeping only those
        /// that Visible accepts.
        /// </summary>
        static IEnumerable<Button> VisibleButtons() =>
            Host.Objects.Where(go => go.activeInHierarchy && go.GetComponent<Button>() != null && Visible(go.transform))
                .Select(go => go.GetComponent<Button>());

        /// <summary>
        /// Walks from t up through every parent. Any CanvasGroup at alpha 0 or less hides
        /// everything below it, so at start both Back buttons are hidden and only the main menu's
        /// three buttons are listed.
        /// </summary>
        static bool Visible(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha <= 0) return false;
            }
            return true;
        }

        /// <summary>Clicks the first visible button with that label, the pointer on UI; false if none.</summary>
        public static bool Click(string label)
        {
            // When several visible buttons share a label, the first in Host.Objects order wins.
            Button button = VisibleButtons().FirstOrDefault(b => b.GetComponent<Text>().text == label);
            if (button == null) return false;
            // PointerOverUI is set before the press and cleared after the frame, so the frame that
            // sees the button down also sees the pointer on UI.
            Host.PointerOverUI = true;
            Host.SetMouseButton(true);
            // As Unity's event system does, an exception in a click handler is logged and play goes on.
            try
            {
                button.onClick.Invoke();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.ToString());
            }
            // One frame runs with the button held. The release is set without a frame, so the next
            // command's frame is the first to see it up.
            Host.Frame();
            Host.SetMouseButton(false);
            Host.PointerOverUI = false;
            return true;
        }
    }
}
