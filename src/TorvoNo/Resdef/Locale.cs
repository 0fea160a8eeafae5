/*
 * Locale tables: LocaleType lines up with FilePath (Chs at 0 with "Locale/chs") and KeyType with
 * Keys by position, so casting an enum to int picks its string.
 */
namespace TorvoNo.Resdef
{
    public class Locale
    {
        public enum LocaleType
        {
            Chs,
            En,
        }

        public enum KeyType
        {
            /// <summary>
            /// Each member's position matches its string in Keys, even where the spelling differs,
            /// such as Continue with "cotinue" and HighestScore with "highestgoals".
            /// </summary>
            Start = 0, //start
            GameOver,  //gameover 
            MainButton,//mainbutton
            RestartButton, //restartbutton
            GetHammerButton, //gethammerbutton
            Continue, //cotinue
            Music, //music
            Sound, //sound
            NewGame, //newgame
            LastGame,//lastgame
            HighestScore, //highestgoals
            Stage, //stage
            Target, //target
            Clear, //clear
            Quit //quit
        }

        public static string[] FilePath = {
            "Locale/chs",
            "Locale/en"
        };

        public static string[] Keys =
        {
            "start",
            "gameover",
            "mainbutton",
            "restartbutton",
            "gethammerbutton",
            "cotinue",
            "music",
            "sound",
            "newgame",
            "lastgame",
            "highestgoals",
            "stage",
            "target",
            "clear",
            "quit"
        };

    }
}
