/*
 * Connects PlayerView to events: moving-type changes select the player's run or walk speed, Resume
 * events resume the player, and current-runway responses pass a RunwayData to the view.
 */
using TorvoNo.MVC;
using UnityEngine;

public class PlayerMediator : Mediator
{
    PlayerView _view = null;

    public override void OnInit()
    {
        _view = View as PlayerView;

        // Unlike ParapetMediator, it still registers listeners; each handler returns early while
        // the view is null.
        if(null == _view)
        {
            Debug.LogError("view is null");
        }

        AddListener(MovingTargetViewEvent.MovingTypeChange, OnMovingTypeChange);
        AddListener(PlayerEvent.Resume, OnResume);
        AddListener(RunwayCommandEvent.ResponseCurrentRunway, OnResponseCurrentRunway);
    }

    protected override void OnUpdate()
    {

    }

    void OnMovingTypeChange(params object[] param)
    {
        if (null == _view)
        {
            return;
        }

        // Other moving types, Fly included, match no case and are ignored.
        switch ((MovingType)param[0])
        {
            case MovingType.RunSlow:
                _view.RunSlow();
                break;
            case MovingType.RunSlowDelay:
                // Passes the name of RunSlow to Invoke with a delay of 1, so renaming that method
                // breaks this call.
                Invoke("RunSlow", 1);
                break;
            case MovingType.Run:
                _view.Run();
                break;
            case MovingType.Walk:
                _view.Walk();
                break;
        }
    }

    void RunSlow()
    {
        _view.RunSlow();
    }

    void OnResume(params object[] param)
    {
        if (null == _view)
        {
            return;
        }
        _view.Resume();
    }

    void OnResponseCurrentRunway(params object[] param)
    {
        if (null == _view)
        {
            return;
        }

        if (null == param)
        {
            return;
        }
        // Only the first parameter is read; a non-null value of another type makes the cast throw.
        RunwayData data = (RunwayData)param[0];

        _view.UpdateCurrentWayData(data);
    }
}
