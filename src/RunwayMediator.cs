/*
 * Forwards runway object events to its RunwayView. InitRunway, with a RunwayData as the first
 * parameter, builds the runway, and DestroyRunway returns it to the pool.
 */
using TorvoNo;
using TorvoNo.MVC;
using TorvoNo.Resdef;
using UnityEngine;

/// <summary>
/// 跑道调停者
/// </summary>
public class RunwayMediator : Mediator
{
    private RunwayView _view;

    public RunwayMediator()
    {
    }

    protected override void OnStart()
    {
    }

    public override void OnInit()
    {
        // Cast once here; if the view is not a RunwayView, no listeners are added.
        _view = View as RunwayView;
        if(null == _view)
        {
            Debug.LogError("view is null");
            return;
        }
        AddObjectListener(RunwayViewEvent.InitRunway, OnInitRunway);
        AddObjectListener(RunwayViewEvent.DestroyRunway, OnDestroyRunway);
    }

    void OnInitRunway(params object[] param)
    {
        if (null == _view)
        {
            return;
        }
        
        var data = (RunwayData)param[0];
        _view.InitRunway(data);
    }
    void OnDestroyRunway(params object[] param)
    {
        if (null == _view)
        {
            return;
        }
        _view.DestroyRunway();
    }
}
