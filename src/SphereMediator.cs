/*
 * Connects a sphere obstacle's SphereView to three object events: the crash the player sends on a
 * correct tap, the TappingData the runway sends when the sphere comes from the pool, and the
 * colour change sent on a miss. Each handler first checks that the view cast in OnInit succeeded.
 */
using TorvoNo;
using TorvoNo.MVC;
using UnityEngine;

/// <summary>
/// 球体调停者
/// </summary>
public class SphereMediator : Mediator
{
    SphereView _view;
    public SphereMediator()
    {
    }

    public override void OnInit()
    {
        _view = View as SphereView;
        if (null == _view)
        {
            Debug.LogError("view is null");
            return;
        }
        AddObjectListener(SphereEvent.Crash, OnSphereCrash);
        AddObjectListener(ObstaclesEvent.InitObstracles, OnInitObstracles);
        AddObjectListener(PlayerEvent.ChangeColor, OnChangeColor);
    }

    void OnSphereCrash(params object[] param)
    {
        if (null == _view)
        {
            return;
        }
        _view.Crash();
    }
    void OnInitObstracles(params object[] param)
    {
        if (null == _view)
        {
            return;
        }
        // The runway sends the sphere's TappingData as the first parameter.
        var data = (TappingData)param[0];
        _view.InitObstracles(data);
    }
    void OnChangeColor(params object[] param)
    {
        if(null == _view)
        {
            return;
        }
        // The player sends a colour from TorvoNo.Resdef; this cast must match that type or it
        // throws.
        var color = (Color)param[0];
        _view.ChangeColor(color);
    }
}
