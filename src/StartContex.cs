/*
 * Context for the start scene that binds the MOTWApp instance and only the music command.
 */
using UnityEngine;
using TorvoNo.MVC;

public class StartContex : Contex {
    public StartContex()
    {

    }

    public override void InitApp()
    {
        BindApp(MOTWApp.Instance<MOTWApp>());
    }

    public override void InitCommand()
    {
        BindCommand(new MusicCommand(this));
    }
}
