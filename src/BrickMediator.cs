/*
 * Connects a BrickView to wall events: Crash carries the impact centre as a Vector3 in param[0]
 * for the view, and Refresh is passed on to the view.
 */
using UnityEngine;
using TorvoNo.MVC;

public class BrickMediator : Mediator
{
    BrickView _view;
    public BrickMediator()
    {

    }

    public override void OnInit()
    {
        _view = View as BrickView;

        if (null == _view)
        {
            Debug.LogError("view is null");
            return;
        }

        // Listeners are registered only when the view cast succeeds.
        AddObjectListener(WallEvent.Crash, OnWallCrash);
        AddObjectListener(WallEvent.Refresh, OnRefresh);
    }

    void OnWallCrash(object[] param)
    {
        if (param.Length <= 0) return;
        Vector3 center = (Vector3)param[0];
        _view.Crash(center);
    }

    void OnRefresh(object[] param)
    {
        if (null == _view)
        {
            return;
        }
        _view.Refresh();
    }
}
