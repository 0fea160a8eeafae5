// The start: loads the Start scene, then runs frames on the player's typed commands.
using System;
using System.Globalization;
using System.IO;
using TorvoNo;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // The phone's storage root stands here for this machine's folder of the same path.
            Directory.CreateDirectory(LoadFile.GetRootPath());
            // Setup registers the Start scene's builder, along with the assets, before LoadScene
            // names that scene.
            Scenes.Setup();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
            // The load happens at the end of the first frame; the second runs the scene's Starts.
            Host.Frame();
            Host.Frame();
            Console.WriteLine("commands: list | click LABEL | tap | press | release | wait SECONDS");
            string line;
            // The loop stops on a quit request from Host, or when standard input ends and ReadLine
            // gives null.
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Run(line.Trim());
            }
        }

        public static void Run(string line)
        {
            // The line is split into at most two parts, so a label with spaces stays whole: "click
            // Default Songs" gives "click" and "Default Songs".
            string[] words = line.Split(' ', 2);
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "list":
                    Console.WriteLine(string.Join(Environment.NewLine, Scenes.Labels()));
                    break;
                case "click":
                    if (!Scenes.Click(arg)) Console.WriteLine("no button: " + arg);
                    break;
                case "tap":
                    // A tap is one frame with the button down, then one frame with it up.
                    Host.SetMouseButton(true);
                    Host.Frame();
                    Host.SetMouseButton(false);
                    Host.Frame();
                    break;
                case "press":
                    // The button stays down through later commands until a release.
                    Host.SetMouseButton(true);
                    Host.Frame();
                    break;
                case "release":
                    Host.SetMouseButton(false);
                    Host.Frame();
                    break;
                case "wait":
                    float seconds;
                    // The invariant culture makes "0.5" parse the same on every locale. A missing
                    // or unparsable number does nothing and prints no message.
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Host.Run(seconds);
                    }
                    break;
                // A blank line is ignored without the unknown-command message.
                case "":
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }
}
