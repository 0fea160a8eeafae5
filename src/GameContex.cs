/*
 * Context for the game scene: it registers the music, game and runway commands and binds the
 * MOTWApp instance, while its scene and update overrides only call the base behaviour.
 */
using UnityEngine;
using TorvoNo.MVC;
using TorvoNo;
public class GameContex : Contex {
    public GameContex()
    {

    }
    public override void ExitScene()
    {
        base.ExitScene();

    }

    public override void InitScene()
    {
        base.InitScene();

    }

    public override void InitCommand()
    {
        BindCommand(new MusicCommand(this));
        BindCommand(new GameCommand(this));
        BindCommand(new RunwayCommand(this));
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
}
