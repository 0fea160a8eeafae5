/*
 * A trigger volume that tells the scene's line equalizer the way has ended. When a collider
 * enters, it dispatches WayEnd to the equalizer object, which LineEqualizerMediator answers by
 * calling LeaveWay. The mediator only forwards the base lifecycle calls.
 */
using UnityEngine;

using TorvoNo;
using TorvoNo.MVC;


/* ------------------------------ Mediator ------------------------------ */
public class EqualizeTriggerMediator : Mediator
{
    public EqualizeTriggerMediator()
    {
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
}


/* ------------------------------ View ------------------------------ */
public class EqualizeTriggerView : View
{
    public GameObject LineEqualize = null;

    protected override void InitMediator()
    {
        BindMediator(typeof(EqualizeTriggerMediator));
    }

    protected override void OnStart()
    {
        base.OnStart();
        // A runway prefab can't hold the scene's equalizer, so it is taken from GameSceneObjects.
        GameObject go = GameObject.FindWithTag("SceneObjects");
        if (null != go) LineEqualize = go.GetComponent<GameSceneObjects>().Equalizer;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

  /// <summary>
  /// Fires for every collider that enters, with no filtering on which object it is.
  /// </summary>
  private void OnTriggerEnter(Collider other) {
    if (null == LineEqualize) {
      Debug.LogError("LineEqualize is null");
      return;
    }
    DispatchObject(LineEqualize, WayEvent.WayEnd);
  }
}
