/*
 * Drives the scene camera along a fixed three-stop path while carrying it along with the moving
 * target, and turns stop arrivals into game events. CameraView.Init reads anchors from the object
 * tagged SceneObjects, places the camera at the first anchor, builds a CameraPath of three items
 * and subscribes to its reach event. FixedUpdate then feeds the path the target's displacement on
 * each physics step. CameraMediator carries no logic of its own.
 */
using UnityEngine;

using TorvoNo;
using TorvoNo.MVC;


/* ------------------------------ Mediator ------------------------------ */
public class CameraMediator : Mediator
{
    public CameraMediator()
    {
    }

  protected override void OnStart()
  {
  }

  protected override void OnUpdate()
  {
  }
}


/* ------------------------------ View ------------------------------ */
public class CameraView : View
{
  /// <summary>
  /// Stays null when the SceneObjects lookup fails, and Moving then does nothing for the whole
  /// lifetime.
  /// </summary>
  private GameSceneObjects _gameSceneObjects = null;
  /// <summary>
  /// Target position seen at the previous physics step, so Moving can pass on only the change since
  /// then.
  /// </summary>
  private Vector3 _movingTargetPos;
  private Camera _camera;
  private CameraPath _cameraPath = new CameraPath();

    protected override void OnStart()
    {
        Init();
    }

    protected override void OnUpdate()
    {
    }

    protected override void InitMediator()
    {
        BindMediator(typeof(CameraMediator));
    }

    void FixedUpdate()
    {
        Moving();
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
    // The starting pose is the same anchor as the first path item below, so the live transform and
    // that item agree.
    transform.position = _gameSceneObjects.CameraPosAhead1.transform.position;
    transform.rotation = _gameSceneObjects.CameraPosAhead1.transform.rotation;

    _movingTargetPos = _gameSceneObjects.MovingTarget.transform.position;

    _camera = GetComponent<Camera>();
    if (null != _camera) {
      _camera.fieldOfView = 10f;
      _camera.nearClipPlane = 0.01f;
    }

    CameraPathItem item = new CameraPathItem();
    item.Position = _gameSceneObjects.CameraPosAhead1.transform.position;
    item.Rotation = _gameSceneObjects.CameraPosAhead1.transform.rotation;
    item.FieldOfView = 10f;
    item.NearClipPlane = 0.01f;
    item.MovingTime = 3f;
    _cameraPath.AddPathItem(item);

    CameraPathItem item2 = new CameraPathItem();
    item2.Position = _gameSceneObjects.CameraPosAhead2.transform.position;
    item2.Rotation = _gameSceneObjects.CameraPosAhead2.transform.rotation;
    item2.FieldOfView = 10f;
    item2.NearClipPlane = 0.01f;
    item2.MovingTime = 2f;
    _cameraPath.AddPathItem(item2);

    CameraPathItem item3 = new CameraPathItem();
    item3.Position = _gameSceneObjects.CameraPosBeside.transform.position;
    item3.Rotation = _gameSceneObjects.CameraPosBeside.transform.rotation;
    item3.FieldOfView = 60f;
    item3.NearClipPlane = 0.3f;
    item3.MovingTime = 10f;
    _cameraPath.AddPathItem(item3);

    _cameraPath.Transform = transform;
    _cameraPath.Camera = _camera;
    _cameraPath.CameraPointReachEvent += OnCameraPointReach;
  }

  private void Moving() {
    if (null == _gameSceneObjects) {
      return;
    }

    // Example: a target now at (0,0,5.2) and last step at (0,0,5) gives an offset of (0,0,0.2).
    // Storing the new position afterwards keeps each offset incremental rather than cumulative.
    Vector3 movingTargetPos = _gameSceneObjects.MovingTarget.transform.position;
    Vector3 offsetPos = movingTargetPos - _movingTargetPos;

    _cameraPath.Moving(offsetPos);

    _movingTargetPos = movingTargetPos;
  }

  void OnCameraPointReach(int index) {
    // Only indices 1 and 2 trigger anything, and any other reached point is ignored.
    if (index < 1 || index > 2) {
      return;
    }
    MovingType movingType = MovingType.Walk;
    if (index == 1) {
      movingType = MovingType.RunSlowDelay;
    } else if (index == 2) {
      movingType = MovingType.Run;
    }
    DispatchMediator(MovingTargetViewEvent.MovingTypeChange, movingType);
    DispatchObject(_gameSceneObjects.StarParticle2, 
      MovingTargetViewEvent.MovingTypeChange, movingType);
    DispatchObject(_gameSceneObjects.StarParticle3, 
      MovingTargetViewEvent.MovingTypeChange, movingType);
    // At index 2 the equalizer also starts playing, and the runway command is asked for the
    // current runway.
    if (index == 2) {
      DispatchMediator(LineEqualizerEvent.Play);
      DispatchCommand(RunwayCommandEvent.RequestCurrentRunway);
    }
  }
}
