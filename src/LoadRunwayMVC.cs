/*
 * Keeps a sliding window of three runway segments ahead of the moving target. On start the
 * mediator registers its listeners and asks the runway command for the initial runway data. The
 * view spawns one pooled prefab per entry, and each spawned object gets its data through an
 * InitRunway object event. Each ResponseNextRunway shifts the window: the oldest segment is told
 * to destroy itself, a new one is spawned from the data if there is any, and the moving target is
 * sent the new current segment to fly to.
 */
using System;
using UnityEngine;

using TorvoNo;
using TorvoNo.MVC;
using Resdef = TorvoNo.Resdef;


/* ------------------------------ Mediator ------------------------------ */
public class LoadRunwayMediator : Mediator
{
    private LoadRunwayView _view = null;

    public LoadRunwayMediator()
    {
    }

  protected override void OnStart()
  {
    Init();
  }

  void Init()
  {
    _view = View as LoadRunwayView;
    if (null == _view) {
      Debug.LogError("view is null");
      return;
    }

    AddListener(RunwayCommandEvent.ResponseInitRunway, OnResponseInitRunway);
    AddListener(RunwayViewEvent.ResponseNextRunway, OnResponseNextRunway);

    DispatchCommand(RunwayCommandEvent.RequestInitRunway);
  }

  protected override void OnUpdate()
  {
    base.OnUpdate();
  }

  void OnResponseInitRunway(params object[] param) {
    if (null == _view) {
      return;
    }

    RunwayData[] datas = (RunwayData[])param[0];
    if (null == datas) {
      Debug.LogError("OnResponseInitRunway error, runwayData is null");
      return;
    }
    _view.InitRunway(datas);
  }

  void OnResponseNextRunway(params object[] param) {
    if (null == _view) {
      return;
    }

    if (null == param) { // hide end
      _view.GetNextRunway(null);
    } else {
      RunwayData data = (RunwayData)param[0];
      _view.GetNextRunway(data);
    }
  }
}


/* ------------------------------ View ------------------------------ */
public class LoadRunwayView : View
{
  /// <summary>
  /// _preGo, _currentGo and _nextGo hold the previous, current and upcoming segment, and any of
  /// them may be null near the start or end of the track.
  /// </summary>
  private GameObject _preGo = null;
  private GameObject _currentGo = null;
  private GameObject _nextGo = null;
  private GameSceneObjects _gameSceneObjects = null;

    protected override void OnAwake()
    {
        Init();
    }

    protected override void InitMediator()
    {
        BindMediator(typeof(LoadRunwayMediator));
    }
  
    protected override void OnStart()
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }

  private void Init() {
    GameObject go = GameObject.FindWithTag("SceneObjects");
    if (null == go) {
      return;
    }
    
    _gameSceneObjects = go.GetComponent<GameSceneObjects>();
    if (null == _gameSceneObjects) {
      return;
    }
  }

  public void InitRunway(RunwayData[] runwayData) {
    int length = runwayData.Length;
    for (int i = 0; i < length; i++)
    {
      Resdef.Prefab.Type prefabType = GetPrefabTypeByRunwayType(
        runwayData[i].RunwayType);
      GameObject go = PoolManager.GetInstance(prefabType, 
            RunwayRestart, runwayData[i]);
      // The first three entries fill the window. For example, with two entries _preGo and
      // _currentGo are set and _nextGo stays null.
      if (i == 0) {
        _preGo = go;
        _currentGo = _nextGo = null;
      } else if (i == 1) {
        _currentGo = go;
        _nextGo = null;
      } else if (i == 2) {
        _nextGo = go;
      }
    }
  }

  /// <summary>
  /// Example: window [A, B, C] with new data D destroys A and becomes [B, C, D], and the moving
  /// target receives C. With null data it becomes [B, C, null].
  /// </summary>
  public void GetNextRunway(RunwayData data) {
    if (null != _preGo) {
      DispatchObject(_preGo, RunwayViewEvent.DestroyRunway);
      _preGo = null;
    }
    _preGo = _currentGo;
    _currentGo = _nextGo;

    if (null != data) {
      Resdef.Prefab.Type prefabType = GetPrefabTypeByRunwayType(
          data.RunwayType);
      GameObject go = PoolManager.GetInstance(prefabType, 
          RunwayRestart, data);
      _nextGo = go;
    } else {
      _nextGo = null;
    }

    // Sent even when _currentGo is null, which MovingTargetMediator logs as an error.
    DispatchObject(_gameSceneObjects.MovingTarget, 
      RunwayViewEvent.ResponseNextRunway,
      _currentGo);
  }

  private Resdef.Prefab.Type GetPrefabTypeByRunwayType(RunwayType type) {
    switch (type) {
        case RunwayType.Head:
            return Resdef.Prefab.Type.RunwayHead;
        case RunwayType.Runway1:
            return Resdef.Prefab.Type.Runway1;
        case RunwayType.Runway2:
            return Resdef.Prefab.Type.Runway2;
        case RunwayType.Runway3:
            return Resdef.Prefab.Type.Runway3;
        // Unknown runway types fall back to the head prefab.
        default: 
            return Resdef.Prefab.Type.RunwayHead;
    }
  }

  private void RunwayRestart(GameObject go, object param) {
    RunwayData data = (RunwayData)param;
    if (null == data) {
      return;
    }

    DispatchObject(go, RunwayViewEvent.InitRunway, data);
  }
}
