/*
 * Turns runway and movement events into calls on MovingTargetView. MovingTypeChange selects run,
 * slow run or walk, and ResponseNextRunway flies the target to the begin point of the new current
 * runway. ResponseCollide hands the collision result to CheckResume, and FlyFinish ends the fly.
 * On the last runway the target slows down, and one second later it switches to walking and raises
 * CheckGameFinish, which the line equalizer answers by waiting for the music to stop.
 */
using UnityEngine;

using TorvoNo.MVC;


/* ------------------------------ Mediator ------------------------------ */
public class MovingTargetMediator : Mediator
{
    MovingTargetView _view = null;

  protected override void OnStart()
  {
    Init();
  }

  protected override void OnUpdate()
  {
  }

  void Init() {
    _view = View as MovingTargetView;
    // Listeners are still registered when the cast fails, and each handler then returns early on
    // the null view.
    if (null == _view) {
      Debug.LogError("view is null");
    }

    AddListener(MovingTargetViewEvent.MovingTypeChange, OnMovingTypeChange);
    AddListener(RunwayCommandEvent.ResponseLastRunway, OnResponseLastRunway);
    AddObjectListener(RunwayViewEvent.ResponseNextRunway, OnResponseNextRunway);

    AddListener(RunwayCommandEvent.ResponseCollide, OnResponseCollide);
    AddListener(MovingTargetViewEvent.FlyFinish, OnFlyFinish);
    }

  void OnMovingTypeChange(params object[] param) {
    if (null == _view) {
      return;
    }

    MovingType type = (MovingType)param[0];
    switch (type)
    {
      case MovingType.RunSlow:
        _view.RunSlow();
        break;
      // RunSlowDelay is handled exactly like RunSlow here.
      case MovingType.RunSlowDelay:
        _view.RunSlow();
        break;
      case MovingType.Run:
        _view.Run();
        break;
      case MovingType.Walk:
        _view.Walk();
        break;
    }
  }

  void OnResponseLastRunway(params object[] param) {
    if (null == _view) {
      return;
    }

    bool isLastRunway = (bool)param[0];
    Debug.Log("is lastrunway:" + isLastRunway);
    if (!isLastRunway) {
      _view.Run();
    } else {
      DispatchMediator(MovingTargetViewEvent.MovingTypeChange, MovingType.RunSlow);
      // Walk is scheduled by name through Invoke, so renaming it silently drops the game-finish
      // check.
      Invoke("Walk", 1f);
    }
  }

  void Walk() {
    if (null == _view) {
      return;
    }
  
    DispatchMediator(MovingTargetViewEvent.MovingTypeChange, MovingType.Walk);

    DispatchMediator(GameEvent.CheckGameFinish);
  }

  void OnResponseNextRunway(params object[] param) {
    if (null == _view) {
      return;
    }

    // The first argument is the current runway GameObject sent by LoadRunwayView. It is null when
    // the runway window has no current segment.
    if (null == param[0]) {
      Debug.LogError("next runway is null");
      return;
    }

    GameObject go = (GameObject)param[0];
    RunwayView view = go.GetComponent<RunwayView>();
    if (null == view) {
      Debug.LogError("view is null");
      return;
    }
    if (null == view.WayBeginPoint) {
      Debug.LogError("wayBeginPoint is null");
      return;
    }

    _view.Fly(view.WayBeginPoint.transform);
  }

  void OnResponseCollide(params object[] param) {
    Debug.Log("response collide");
    if (null == _view) {
      return;
    }

    if (null == param) {
      _view.CheckResume(null);
    } else {
      RunwayData data = (RunwayData)param[0];
      _view.CheckResume(data);
    }
  }

  void OnFlyFinish(params object[] param) {
    if (null == _view) {
      return;
    }
    _view.FlyFinish();
  }
}
