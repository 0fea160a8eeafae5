/*
 * Loading-scene command that binds the RunwayModel singleton under ModelType.RunwayModel.
 */
using UnityEngine;
using TorvoNo.MVC;

public class LoadingCommand : Command
{

    public LoadingCommand(Contex contex) : base(contex)
    {
    }

    public override void InitModel()
    {
        BindModel(ModelType.RunwayModel, Model.GetSingleton<RunwayModel>());
    }
}
