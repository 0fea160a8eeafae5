/*
 * Connects ParapetView to events. Obstacle setup events place the parapet from a TappingData, and
 * colour change events recolour it; each takes its value from the first event parameter.
 */
using TorvoNo.MVC;
using UnityEngine;
using TorvoNo.Resdef;

public class ParapetMediator : Mediator
{
    private ParapetView _view = null;

    public override void OnInit()
    {
        _view = View as ParapetView;

        // Returns before registering listeners, so a missing view leaves this mediator without
        // handlers for both events.
        if (null == _view)
        {
            Debug.LogError("view is null");
            return;
        }

        AddObjectListener(ObstaclesEvent.InitObstracles, OnInitObstracles);
        AddObjectListener(PlayerEvent.ChangeColor, OnChangeColor);
    }

    void OnInitObstracles(params object[] param)
    {
        if (null == _view)
        {
            return;
        }
        TappingData data = (TappingData)param[0];

        _view.InitObstracles(data);
    }

    void OnChangeColor(params object[] param)
    {
        if (null == _view)
        {
            return;
        }
        var color = (UnityEngine.Color)param[0];
        _view.ChangeColor(color);
    }
}
