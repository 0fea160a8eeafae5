/*
 * Runs the line equalizer that follows the moving target and decides when the game ends. On start
 * the mediator asks the music command for the current clip, and it routes WayEnd, FlyFinish, Play,
 * the clip response and CheckGameFinish to view methods, each skipped when the view cast failed.
 * The view keeps a fixed offset from the target on every physics step and wraps LineVisualizerEx.
 * CheckGameFinish waits for playback to stop, then after two seconds clears the pool and raises
 * GameFinish, which the curtain turns into a return to the start scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using TorvoNo;
using TorvoNo.MVC;


/* ------------------------------ Mediator ------------------------------ */
public class LineEqualizerMediator : Mediator
{
  private LineEqualizerView _view = null;

  protected override void OnStart()
  {
    Init();
  }

  protected override void OnUpdate()
  {
    
  }

  public override void OnInit()
  {
    _view = View as LineEqualizerView;
    if (null == _view) {
      Debug.LogError("view is null");
      return;
    }

    // WayEnd arrives as an object event sent straight to this GameObject by the trigger, not as a
    // broadcast.
    AddObjectListener(WayEvent.WayEnd, OnWayEnd);
    AddListener(MovingTargetViewEvent.FlyFinish, OnFlyFinish);
    AddListener(LineEqualizerEvent.Play, OnPlay);
    AddListener(MusicCommandEvent.ResponseCurrentMusicClip, OnResponseCurrentMusicClip);
    AddListener(GameEvent.CheckGameFinish, OnCheckGameFinish);
  }

  private void Init() {
    Debug.Log("request clip");
    // The reply lands in OnResponseCurrentMusicClip, whose listener was added in OnInit.
    DispatchCommand(MusicCommandEvent.RequestCurrentMusicClip);
  }

  private void OnWayEnd(params object[] param) {
    if (null == _view) {
      return;
    }
    _view.LeaveWay();
  }

  private void OnFlyFinish(params object[] param) {
    if (null == _view) {
      return;
    }
    _view.EnterWay();
  }

  private void OnPlay(params object[] param) {
    if (null == _view) {
      return;
    }
    _view.Play();
  }

  private void OnResponseCurrentMusicClip(params object[] param) {
    if (null == _view) {
      Debug.Log("view is null");
      return;
    }

    if (null == param) {
      Debug.Log("get clip error");
      return;
    }

    // The clip is taken from the first argument of the response.
    AudioClip clip = (AudioClip)param[0];
    _view.SetClip(clip);
  }

  private void OnCheckGameFinish(params object[] param) {
    if (null == _view) {
      return;
    }
    _view.CheckGameFinish();
  }
}


/* ------------------------------ View ------------------------------ */
public class LineEqualizerView : View
{
    public ParticleSystem EqualizerFly;
  
  private GameSceneObjects _gameSceneObjects;
  
  /// <summary>
  /// World position the equalizer takes while the target is still where it started.
  /// </summary>
  public Vector3 InitPos = new Vector3(0, 0, 0);
  private Vector3 _objPosOffset = new Vector3();
  private LineVisualizerEx _lineVisualizer;
  
    protected override void OnStart()
    {
        Init();
    }

    protected override void OnUpdate()
    {
    }

    protected override void InitMediator()
    {
        BindMediator(typeof(LineEqualizerMediator));
    }
    
  void FixedUpdate()
  {
    Moving();
  }

  void Init() {
    GameObject go = GameObject.FindWithTag("SceneObjects");
    if (null == go) {
      return;
    }

    _gameSceneObjects = go.GetComponent<GameSceneObjects>();
    if (null == _gameSceneObjects) {
      return;
    }

    if (null == _gameSceneObjects.MovingTarget) {
      return;
    }

    _lineVisualizer = GetComponent<LineVisualizerEx>();
    if (null == _lineVisualizer) {
      return;
    }

    Vector3 targetpos = _gameSceneObjects.MovingTarget.transform.position;
    // Example: InitPos (0,0,0) and a target at (0,1,10) give an offset of (0,1,10). When the
    // target reaches (0,1,15), Moving places the equalizer at (0,0,5).
    _objPosOffset = targetpos - InitPos;
  }

  void Moving() {
    if (null == _gameSceneObjects) {
      return;
    }

    if (null == _gameSceneObjects.MovingTarget) {
      return;
    }

    Vector3 targetpos = _gameSceneObjects.MovingTarget.transform.position;
    transform.position = targetpos - _objPosOffset;
  }
  
  public void LeaveWay() {
    if (null == _lineVisualizer) {
      Debug.LogError("_lineVisualizer is null");
      return;
    }

    if (null != EqualizerFly) {
      // The fly particles are visible only while on the way: they are hidden here and turned back
      // on in EnterWay after a fly finishes.
      EqualizerFly.gameObject.SetActive(false);
    }

    _lineVisualizer.LeaveWay();
  }

  public void EnterWay() {
    if (null == _lineVisualizer) {
      Debug.LogError("_lineVisualizer is null");
      return;
    }

    if (null != EqualizerFly) {
      EqualizerFly.gameObject.SetActive(true);
    }

    _lineVisualizer.EnterWay();
  }

  public void Play() {
    if (null == _lineVisualizer) {
      Debug.LogError("_lineVisualizer is null");
      return;
    }

    _lineVisualizer.Play();
  }

  public void SetClip(AudioClip clip) {
    if (null == _lineVisualizer) {
      Debug.LogError("_lineVisualizer is null");
      return;
    }

    _lineVisualizer.SetClip(clip);
  }

  public void CheckGameFinish() {
    StartCoroutine(CheckMusicStop());
  }

  private IEnumerator CheckMusicStop() {
    while (true)
    {
      // Checked once per frame through yield return 0. On the first frame where playback has
      // stopped, GameFinishDelay is scheduled two seconds later and the loop exits, so each call
      // schedules it once.
      if (!_lineVisualizer.IsPlaying()) {
        Invoke("GameFinishDelay", 2f);
        break;
      }
      
      yield return 0;
    }
  }

  /// <summary>
  /// Called by name through Invoke, so renaming it breaks the delayed game finish without a compile
  /// error.
  /// </summary>
  void GameFinishDelay() {
    PoolManager.Clear();
    DispatchMediator(GameEvent.GameFinish);
  }
}
