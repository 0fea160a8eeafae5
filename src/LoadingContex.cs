/*
 * Context for the loading scene: it binds the loading, runway, music and audio-analysis commands
 * and the MOTWApp instance, and returns true from the message-queue hook.
 */
using UnityEngine;
using TorvoNo.MVC;

public class LoadingContex : Contex {
    public LoadingContex()
    {

    }
    public override void InitCommand()
    {
        BindCommand(new LoadingCommand(this));
        BindCommand(new RunwayCommand(this));
        BindCommand(new MusicCommand(this));
        BindCommand(new AudioAnalysisCommand(this));
    }

    public override void OnStart()
    {
        base.OnStart();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
    }

    public override void InitApp()
    {
        BindApp(MOTWApp.Instance<MOTWApp>());
    }

    public override bool OnEnableMessageQueue()
    {
        return true;
    }
}
