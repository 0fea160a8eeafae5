/*
 * Game-scene command that binds the RunwayModel singleton under ModelType.RunwayModel; its start
 * step does nothing.
 */
using UnityEngine;
using TorvoNo.MVC;
using TorvoNo;

public class GameCommand : Command {

	public GameCommand(Contex contex) : base(contex)
    {
    }

    public override void OnStart()
    {
        Init();
    }

    void Init()
    {

    }

    public override void InitModel()
    {
        BindModel(ModelType.RunwayModel, Model.GetSingleton<RunwayModel>());
    }
}
