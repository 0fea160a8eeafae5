/*
 * Moves the player along the runway and scores each obstacle from taps. Every physics step it
 * places the player at the scene's moving target minus a stored offset. Obstacle triggers open
 * short tap windows that Interactive reads every frame. A "GoodTrigger" entry sets the window
 * type, and a tap or a held button marks the window correct and starts the matching animation and
 * effects. The obstacle or exit trigger that follows reads that flag to choose success or a crash.
 * Crashes and falls stop following and send a command after three seconds, while a mid fly lifts
 * the follow offset and lowers it again around two tweens.
 */
using DG.Tweening;
using TorvoNo;
using TorvoNo.MVC;
using TorvoNo.Resdef;
using UnityEngine;

/// <summary>
/// 玩家视图
/// </summary>
public class PlayerView : View
{
    /// <summary>
    /// Found by tag in Init; while it is null, Moving and ShowTrail do nothing.
    /// </summary>
    GameSceneObjects _gameSceneObjects;
    Animator animator;
    /// <summary>
    /// Set by every action method; end triggers and tween callbacks check it for Colide so they do
    /// not override a crash.
    /// </summary>
    PlayerState _playerState;
    RunwayData _currentWayData;

    /// <summary>
    /// Also used as the duration of the mid-fly lift and landing tweens, not only as a trail time.
    /// </summary>
    const float _flyTrailTime = 0.3f; // 气流时间
    const float _slideTrailTime = 1.5f; // 气流时间
    const float _normalTrailYPos = 1.1f; // 正常气流高度
    const float _kneeTrailYPos = 0.5f; // 跪式气流高度
    /// <summary>
    /// Local z positions for the front and back slide particles; ShowSlide picks the stand or knee
    /// pair from the current state.
    /// </summary>
    const float _frontSlideStandZPos = 0.59f;
    const float _frontSlideKneeZPos = 0;
    const float _backSlideStandZPos = -0.43f;
    const float _backSlideKneeZPos = -0.8f;
    // 初始位置和旋转
    Vector3 _runningPosOffsetInit = new Vector3(-2.36f, 6.23f, -6.18f);
    /// <summary>
    /// Moving subtracts this from the target position, so lowering its y raises the player.
    /// Comparing it with _runningPosOffsetInit shows whether a mid-fly lift is still applied.
    /// </summary>
    Vector3 _runningPosOffset = new Vector3(-2.36f, 6.23f, -6.18f);

    /// <summary>
    /// Captured in Init and restored after flies, crashes and landings.
    /// </summary>
    Quaternion _initRotation;

    /// <summary>
    /// BeforeInteractive sets this on a good trigger, and exits, end triggers, crashes and a sphere
    /// crash clear it.
    /// </summary>
    bool _interactiving; // 是否交互中
    /// <summary>
    /// Holds the result of the current window: a correct tap, or a hold that is still down.
    /// </summary>
    bool _interactCorrect; // 交互是否正确
    /// <summary>
    /// Makes sure a hold window's start action runs only on its first press.
    /// </summary>
    bool _interactOnce; // 交互判断是否只执行一次
    /// <summary>
    /// Set by the last good trigger entered and read only while _interactiving is true.
    /// </summary>
    CollideType _collideType;
    /// <summary>
    /// The wall or sphere of the current window, passed on to its crash event.
    /// </summary>
    GameObject _collideGo;

    /// <summary>
    /// Example: an offset y of 6.23 minus 0.8 gives 5.43, so the player follows 0.8 higher during a
    /// mid fly.
    /// </summary>
    Vector3 _midflyHeight = new Vector3(0, 0.8f, 0); // flytrail中点时的高度

    /// <summary>
    /// Cleared while tweens move the player, so FixedUpdate does not overwrite their position.
    /// </summary>
    bool _moving = true;
    public TrailRenderer Trail;
    public ParticleSystem FrontSlide; // 前滑行
    public ParticleSystem BackSlide; // 后滑行

    public GameObject Wing;
    public GameObject SubWing1;
    public GameObject SubWing2;
    public ParticleSystem FlyParticle; // 飞行

    public GameObject Particles; // 粒子父节点
    public ParticleSystem SphereCrash; // 球碰撞粒子
    /// <summary>
    /// Local position the trail is reset to each time it is reattached under Particles.
    /// </summary>
    Vector3 _trailInitPos = new Vector3(0, 1.116f, 0);

    protected override void OnStart()
    {
        Init();
    }

    protected override void OnUpdate()
    {
        
        // Runs every frame because GetMouseButtonDown is true only in the frame of the press.
        Interactive();
    }

    protected override void InitMediator()
    {
        BindMediator(typeof(PlayerMediator));
    }

    /// <summary>
    /// Following runs in the physics step so trigger callbacks see a position in step with the
    /// target; a crash, a fall or a mid fly's lift and landing clear _moving so tweens can move the
    /// horse freely.
    /// </summary>
    void FixedUpdate()
    {
        if (_moving)
        {
            Moving();
        }
    }

    void Init()
    {
        animator = GetComponent<Animator>();
        // Sets the start pose; the other methods use animator without this null check.
        if (animator != null)
        {
            animator.SetInteger("animation", (int)PlayerAniType.Walk);
            animator.SetTrigger("emo1");
        }
        // If the tagged scene object is missing, _gameSceneObjects stays null and following never
        // starts.
        var go = GameObject.FindWithTag("SceneObjects");
        if (null == go)
        {
            return;
        }
        _gameSceneObjects = go.GetComponent<GameSceneObjects>();
        if (null == _gameSceneObjects)
        {
            return;
        }
        if (null == _gameSceneObjects.MovingTarget)
        {
            return;
        }
        // The offset is measured from the placed positions, so the field defaults stay in use only
        // if a lookup above fails.
        _runningPosOffset = _gameSceneObjects.MovingTarget.transform.position - transform.position;
        _runningPosOffsetInit = _runningPosOffset;
        _initRotation = transform.rotation;
    }

    // 按下屏幕交互
    void Interactive()
    {
        // Tap windows (Parapet, Wall, Sphere, non-series WayEnd) need one press. Hold windows
        // (LowTrack, HighTrack, MidTrack, series WayEnd) start their action on the first press and
        // stay correct only while the button is held.
        if (_interactiving)
        {
            switch (_collideType)
            {
                case CollideType.Parapet:
                    if (Input.GetMouseButtonDown(0))
                    {
                        _interactCorrect = true;
                        Jump();
                    }
                    break;
                case CollideType.Wall:
                    if (Input.GetMouseButtonDown(0))
                    {
                        _interactCorrect = true;
                        CrashWall(_collideGo);
                    }
                    break;
                case CollideType.LowTrack:
                    if (Input.GetMouseButtonDown(0) && !_interactOnce)
                    {
                        StandSlide();
                        _interactOnce = true;
                    }
                    if (Input.GetMouseButton(0))
                    {
                        _interactCorrect = true;
                    }
                    else
                    {
                        // SetMissColor runs before the flag is cleared, so the grey is applied
                        // only in the first frame after a correct hold is released. Before any
                        // press it does nothing.
                        SetMissColor();
                        _interactCorrect = false;
                    }
                    break;
                case CollideType.HighTrack:
                    if (Input.GetMouseButtonDown(0) && !_interactOnce)
                    {
                        KneeSlide();
                        _interactOnce = true;
                    }
                    if (Input.GetMouseButton(0))
                    {
                        _interactCorrect = true;
                    }
                    else
                    {
                        SetMissColor();
                        _interactCorrect = false;
                    }
                    break;
                case CollideType.MidTrack:
                    if (Input.GetMouseButtonDown(0) && !_interactOnce)
                    {
                        MidFly();
                        _interactOnce = true;
                    }
                    if (Input.GetMouseButton(0))
                    {
                        _interactCorrect = true;
                    }
                    else
                    {
                        SetMissColor();
                        _interactCorrect = false;
                    }
                    break;
                case CollideType.Sphere:
                    if (Input.GetMouseButtonDown(0))
                    {
                        _interactCorrect = true;
                        CrashSphere(_collideGo);
                        // Only the sphere tap turns the player green here; CrashSphere also closes
                        // the window.
                        TouchGood();
                    }
                    break;
                case CollideType.WayEnd:
                    // The last tapping entry of the current runway decides whether the end jump is
                    // a hold or a single tap.
                    if (IsSerials())
                    {
                        if (Input.GetMouseButtonDown(0) && !_interactOnce)
                        {
                            Fly();
                            _interactOnce = true;
                        }
                        if (Input.GetMouseButton(0))
                        {
                            _interactCorrect = true;
                        }
                        else
                        {
                            SetMissColor();
                            _interactCorrect = false;
                        }
                    }
                    else
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            _interactCorrect = true;
                            Fly();
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 慢速奔跑
    /// </summary>
    public void RunSlow()
    {
        _playerState = PlayerState.RunSlow;
        animator.SetInteger("animation", (int)PlayerAniType.RunSlow);
    }

    /// <summary>
    /// 碰撞类型A
    /// </summary>
    public void CollideA(GameObject go)
    {
        // Closing the window first keeps a late tap from turning this crash into a success.
        _interactiving = false;
        StopMoving();
        _playerState = PlayerState.Colide;
        animator.SetInteger("animation", (int)PlayerAniType.ColideA);
        TouchMiss(go);
        // Invoke finds the method by its name string, so renaming ResumeDelay silently stops the
        // delayed resume.
        Invoke("ResumeDelay", 3);
    }

    /// <summary>
    /// 碰撞类型B
    /// </summary>
    public void CollideB(GameObject go)
    {
        _interactiving = false;
        StopMoving();
        _playerState = PlayerState.Colide;
        animator.SetInteger("animation", (int)PlayerAniType.ColideB);
        TouchMiss(go);
        Invoke("ResumeDelay", 3);
    }

    /// <summary>
    /// 掉下赛道
    /// </summary>
    void Fall()
    {
        Debug.Log("fall");
        StopMoving();
        // Drops 4 along x and 10 down over the same 3 seconds as the delayed resume.
        var des = transform.position + new Vector3(4, -10, 0);
        transform.DOMove(des, 3);
        _playerState = PlayerState.Colide;
        animator.SetInteger("animation", (int)PlayerAniType.Fall);
        Invoke("ResumeDelay", 3);
    }
    void ResumeDelay()
    {
        // Only sends the command. This class never calls Resume, the public method that restores
        // following.
        DispatchCommand(RunwayCommandEvent.RequestCollide);
    }

    /// <summary>
    /// 恢复运动
    /// </summary>
    public void Resume()
    {
        transform.rotation = _initRotation;
        // If the crash happened while the mid-fly lift was applied, the offset goes back to the
        // baseline before following resumes.
        if(_runningPosOffset != _runningPosOffsetInit)
        {
            _runningPosOffset += _midflyHeight;
        }
        Run();
        StartMoving();
    }

    /// <summary>
    /// 奔跑
    /// </summary>
    public void Run()
    {
        _playerState = PlayerState.Run;
        animator.SetInteger("animation", (int)PlayerAniType.Run);
    }

    /// <summary>
    /// 走路
    /// </summary>
    public void Walk()
    {
        _playerState = PlayerState.Walk;
        animator.SetInteger("animation", (int)PlayerAniType.Walk);
    }

    void Moving()
    {
        if (null == _gameSceneObjects)
        {
            return;
        }
        if (null == _gameSceneObjects.MovingTarget)
        {
            return;
        }
        // Recomputed from the target every step, so a tween on position is overwritten unless
        // _moving is false.
        transform.position = _gameSceneObjects.MovingTarget.transform.position - _runningPosOffset;
    }

    void BeforeInteractive()
    {
        // Resets the result and the once flag so each window starts unscored.
        _interactiving = true;
        _interactCorrect = false;
        _interactOnce = false;
    }

    void OnTriggerEnter(Collider other)
    {
        // An obstacle has a good trigger ahead of it that opens the window and the obstacle tag
        // itself, which crashes if the window is not correct. Most also have an end trigger that
        // finishes the action.
        if ("ParapetGoodTrigger" == other.tag)
        {
            BeforeInteractive();
            _collideType = CollideType.Parapet;
        }
        else  if ("Parapet" == other.tag)
        {
            // _interactCorrect still holds the last window's result, so this relies on the good
            // trigger having been entered first.
            if (_interactCorrect == false)
            {
                CollideA(other.gameObject);
            }
        }
        else if ("ParapetEndTrigger" == other.tag)
        {
            // After a crash the Colide state is kept, so a Run does not cut into the three-second
            // wait.
            if (_playerState != PlayerState.Colide)
            {
                Run();
            }
        }
        else if ("WallGoodTrigger" == other.tag)
        {
            BeforeInteractive();
            _collideType = CollideType.Wall;
            _collideGo = other.gameObject;
        }
        else if ("Wall" == other.tag)
        {
            if (_interactCorrect == false)
            {
                CollideB(other.gameObject);
            }
        }
        else if ("WallEndTrigger" == other.tag)
        {
            if (_playerState != PlayerState.Colide)
            {
                Run();
            }
        }
        else if ("LowTrackGoodTrigger" == other.tag)
        {
            BeforeInteractive();
            _collideType = CollideType.LowTrack;
        }
        else if ("LowTrack" == other.tag)
        {
            if (_interactCorrect == false)
            {
                // Turns the slide effects off before CollideA, so the slide trail is released even
                // though the crash takes over.
                StandSlideColide();
                CollideA(other.gameObject);
            }
        }
        else if ("LowTrackEndTrigger" == other.tag)
        {
            if (_playerState != PlayerState.Colide)
            {
                StandSlideFinish();
            }
            _interactiving = false;
        }
        else if ("HighTrackGoodTrigger" == other.tag)
        {
            BeforeInteractive();
            _collideType = CollideType.HighTrack;
        }
        else if ("HighTrack" == other.tag)
        {
            if (_interactCorrect == false)
            {
                KneeSlideColide();
                CollideB(other.gameObject);
            }
        }
        else if ("HighTrackEndTrigger" == other.tag)
        {
            if (_playerState != PlayerState.Colide)
            {
                KneeSlideFinish();
            }
            _interactiving = false;
        }
        else if ("WayEndTrigger" == other.tag)
        {
            // This window stays open after the trigger is left and closes only at the next
            // WayBeginTrigger.
            BeforeInteractive();
            _collideType = CollideType.WayEnd;
        } 
        else if ("WayBeginTrigger" == other.tag)
        {
            _interactiving = false;
            FlyFinish();
        }
        else if ("MidTrackGoodTrigger" == other.tag)
        {
            BeforeInteractive();
            _collideType = CollideType.MidTrack;
        }
        else if ("MidTrack" == other.tag)
        {
            if (_interactCorrect == false)
            {
                Debug.Log(" uncorrect");
                MidFlyCollide();
                CollideB(other.gameObject);
            }
        }
        else if ("MidTrackEndTrigger" == other.tag)
        {
            if (_playerState != PlayerState.Colide)
            {
                Debug.Log("midtrack MidFlyFinish");
                MidFlyFinish(other.gameObject);
            }
            _interactiving = false;
        }
        else if ("Sphere" == other.tag)
        {
            // Spheres have no separate good trigger: the sphere's own trigger opens the window,
            // and leaving it without a tap counts as a miss.
            BeforeInteractive();
            _collideType = CollideType.Sphere;
            _collideGo = other.gameObject;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if ("ParapetGoodTrigger" == other.tag)
        {
            _interactiving = false;
        }
        else if ("WallGoodTrigger" == other.tag)
        {
            _interactiving = false;
        }
        else if ("Sphere" == other.tag)
        {
            _interactiving = false;
            if (_interactCorrect == false)
            {
                TouchMiss(other.gameObject);
            }
        }
        else if ("WayEndTrigger" == other.tag)
        {
            // Leaving the end trigger without a correct tap, or after letting go in series mode,
            // makes the player fall.
            if (_interactCorrect == false)
            {
                TouchMiss(other.gameObject);
                Fall();
            }
        }
    }

    /// <summary>
    /// 变成绿色
    /// </summary>
    void TouchGood()
    {
        DispatchMediator(PlayerEvent.ChangeColor, TorvoNo.Resdef.Color.Green);
    }

    /// <summary>
    /// 变成灰色
    /// </summary>
    void TouchMiss(GameObject go)
    {
        DispatchMediator(PlayerEvent.ChangeColor, TorvoNo.Resdef.Color.Grey);
        // Also tells the hit object so it can turn grey itself; SphereMediator handles this event
        // for spheres.
        DispatchObject(go, PlayerEvent.ChangeColor, TorvoNo.Resdef.Color.Grey);
    }

    /// <summary>
    /// 跳跃
    /// </summary>
    void Jump()
    {
        _playerState = PlayerState.Jump;
        animator.SetInteger("animation", (int)PlayerAniType.Jump);
    }

    void CrashWall(GameObject go)
    {
        _playerState = PlayerState.Crash;
        animator.SetInteger("animation", (int)PlayerAniType.CrashWall);
        DispatchObject(go, WallEvent.Crash);
    }

    void CrashSphere(GameObject go)
    {
        // If no SphereCrash is assigned, this returns before the crash event is sent or the window
        // is closed.
        if (null == SphereCrash)
        {
            return;
        }
        // Turning the object off and on re-enables the crash effect each time, even if it was
        // already active.
        SphereCrash.gameObject.SetActive(false);
        SphereCrash.gameObject.SetActive(true);
        DispatchObject(go, SphereEvent.Crash);
        _interactiving = false;
    }

    /// <summary>
    /// 站式滑行
    /// </summary>
    void StandSlide()
    {
        _playerState = PlayerState.StandSlide;
        // State is set before ShowSlide because ShowSlide positions the particles from
        // _playerState.
        ShowSlide(true);
        ShowTrail(true, _slideTrailTime, _normalTrailYPos);
        animator.SetInteger("animation", (int)PlayerAniType.StandSlide);
    }

    /// <summary>
    /// 站式滑行撞倒
    /// </summary>
    void StandSlideColide()
    {
        ShowSlide(false);
        ShowTrail(false, _slideTrailTime, _normalTrailYPos);
    }

    /// <summary>
    /// 站式滑行完成
    /// </summary>
    void StandSlideFinish()
    {
        // State goes to Run before ShowSlide(false), so the particle positions are left unchanged.
        _playerState = PlayerState.Run;
        Run();
        ShowSlide(false);
        ShowTrail(false, _slideTrailTime, _normalTrailYPos);
    }

    /// <summary>
    /// 跪式滑行
    /// </summary>
    void KneeSlide()
    {
        _playerState = PlayerState.KneeSlide;
        ShowSlide(true);
        ShowTrail(true, _slideTrailTime, _kneeTrailYPos);
        animator.SetInteger("animation", (int)PlayerAniType.KneeSlide);
    }

    /// <summary>
    /// 跪式滑行撞倒
    /// </summary>
    void KneeSlideColide()
    {
        ShowSlide(false);
        ShowTrail(false, _slideTrailTime, _kneeTrailYPos);
    }

    /// <summary>
    /// 跪式滑行完成
    /// </summary>
    void KneeSlideFinish()
    {
        _playerState = PlayerState.Run;
        Run();
        ShowSlide(false);
        ShowTrail(false, _slideTrailTime, _kneeTrailYPos);
    }

    /// <summary>
    /// 飞行（BigJump）
    /// </summary>
    void Fly()
    {
        _playerState = PlayerState.Fly;
        animator.SetInteger("animation", (int)PlayerAniType.Fly);
        transform.rotation = _initRotation;
        // Pitches 20 degrees about x from the initial rotation for the big-jump pose.
        transform.Rotate(new Vector3(20,0,0));
        ShowWings(true);
        ShowFlyParticle(true);
        ShowTrail(true, _slideTrailTime, _normalTrailYPos);
    }

    /// <summary>
    /// 飞行（BigJump）
    /// </summary>
    void MidFly()
    {
        _playerState = PlayerState.MidFly;
        animator.SetInteger("animation", (int)PlayerAniType.Fly);
        transform.rotation = _initRotation;
        // Moves 1.2 forward and up by the mid-fly height over 0.3 seconds with following paused;
        // the follow offset is only changed when the tween ends, to avoid a jump mid tween.
        var des = transform.position + new Vector3(1.2f, 0f, 0f);
        des+= _midflyHeight;
        StopMoving();
        transform.DOMove(des, _flyTrailTime).OnComplete(MidFlyTweenComplete);
        transform.DORotate(new Vector3(40, 90, 0), _flyTrailTime);
        ShowWings(true);
        ShowFlyParticle(true);
        ShowTrail(true, _slideTrailTime, _normalTrailYPos);
    }

    void MidFlyTweenComplete()
    {
        // Applies the lift only once: if the offset already differs from the baseline, it is left
        // alone. Following resumes unless the horse crashed during the lift.
        if (_runningPosOffset == _runningPosOffsetInit)
        {
            _runningPosOffset -= _midflyHeight;
        }
        if (_playerState != PlayerState.Colide)
        {
            StartMoving();
        }
    }

    /// <summary>
    /// 飞行结束
    /// </summary>
    public void FlyFinish()
    {
        // Notifies the mediator first, then returns to Run and hides the fly effects.
        DispatchMediator(MovingTargetViewEvent.FlyFinish);
        _playerState = PlayerState.Run;
        transform.rotation = _initRotation;
        Run();
        ShowFlyParticle(false);
        ShowWings(false);
        ShowTrail(false, _slideTrailTime, _normalTrailYPos);
    }

    /// <summary>
    /// Runs after the landing tween, restores the follow offset to the baseline height and
    /// resumes following unless the horse crashed, mirroring MidFlyTweenComplete.
    /// </summary>
    void OnTweenFinish()
    {
        if (_runningPosOffset != _runningPosOffsetInit)
        {
            _runningPosOffset += _midflyHeight;
        }
        if (_playerState != PlayerState.Colide)
        {
            StartMoving();
        }
    }

    /// <summary>
    /// 中途飞行碰撞
    /// </summary>
    void MidFlyCollide()
    {
        ShowFlyParticle(false);
        ShowWings(false);
        ShowTrail(false, _slideTrailTime, _normalTrailYPos);
        transform.rotation = _initRotation;
        // Lowers an offset that MidFlyTweenComplete had already lifted, so the crash plays at
        // ground height. If the lift tween had not finished yet, the offset is still at baseline
        // and nothing is added.
        if (_runningPosOffset != _runningPosOffsetInit)
        {
            _runningPosOffset += _midflyHeight;
        }
    }

    /// <summary>
    /// 中途飞行完成
    /// </summary>
    public void MidFlyFinish(GameObject go)
    {
        ShowFlyParticle(false);
        ShowWings(false);
        ShowTrail(false, _slideTrailTime, _normalTrailYPos);
        _playerState = PlayerState.Run;
        // The rotation and position tweens run together over the same 0.3 seconds.
        transform.DORotateQuaternion(_initRotation, _flyTrailTime);
        // Lands 1.2 forward and back down over 0.3 seconds with following paused; the follow
        // offset is reset only once this tween completes.
        var des = transform.position + new Vector3(1.2f, 0f, 0f);
        des -= _midflyHeight;
        StopMoving();
        transform.DOMove(des, _flyTrailTime).OnComplete(OnTweenFinish);
        Run();
    }

    void StopMoving()
    {
        _moving = false;
    }

    void StartMoving()
    {
        _moving = true;
    }

    /// <summary>
    /// 显示气流
    /// </summary>
    void ShowTrail(bool show, float trailtime = _slideTrailTime, float yPos = _normalTrailYPos)
    {
        // Makes no change if the trail, the particles parent or the scene objects are missing.
        if (null == Trail || null == _gameSceneObjects || null == Particles || null == _gameSceneObjects.Logic)
        {
            return;
        }
        Trail.time = trailtime;
        Trail.transform.localPosition = new Vector3(Trail.transform.localPosition.x, yPos, Trail.transform.localPosition.z);
        if (show == true)
        {
            SetGoodColor();
            Trail.gameObject.SetActive(false);
            // Reattaching the trail under Particles makes it follow the player again.
            Trail.transform.SetParent(Particles.transform);
            Trail.transform.localPosition = new Vector3(_trailInitPos.x, yPos, _trailInitPos.z);
            Trail.gameObject.SetActive(true);
        }
        else
        {
            // SetParent keeps the world position, so the hidden trail stays where it was in the
            // scene instead of moving with the player.
            Trail.transform.SetParent(_gameSceneObjects.Logic.transform);
        }
    }

    /// <summary>
    ///  显示翅膀
    /// </summary>
    void ShowWings(bool show)
    {
        if (show)
        {
            SetGoodColor();
        }
        if (Wing != null)
        {
            Wing.SetActive(show);
        }
    }

    /// <summary>
    /// 显示飞行粒子效果
    /// </summary>
    void ShowFlyParticle(bool show)
    {
        if (FlyParticle != null)
        {
            FlyParticle.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// 显示滑行粒子效果
    /// </summary>
    void ShowSlide(bool show)
    {
        if (null == FrontSlide || null == BackSlide)
        {
            return;
        }
        FrontSlide.gameObject.SetActive(show);
        BackSlide.gameObject.SetActive(show);
        // In other states the z positions stay unchanged; the finish methods rely on this by
        // setting Run first.
        if (_playerState == PlayerState.StandSlide)
        {
            FrontSlide.transform.localPosition = new Vector3(FrontSlide.transform.localPosition.x, FrontSlide.transform.localPosition.y, _frontSlideStandZPos);
            BackSlide.transform.localPosition = new Vector3(BackSlide.transform.localPosition.x, BackSlide.transform.localPosition.y, _backSlideStandZPos);
        }
        else if (_playerState == PlayerState.KneeSlide)
        {
            FrontSlide.transform.localPosition = new Vector3(FrontSlide.transform.localPosition.x, FrontSlide.transform.localPosition.y, _frontSlideKneeZPos);
            BackSlide.transform.localPosition = new Vector3(BackSlide.transform.localPosition.x, BackSlide.transform.localPosition.y, _backSlideKneeZPos);
        }
    }
    public void UpdateCurrentWayData(RunwayData data)
    {
        _currentWayData = data;
        // Expects TappingDatas to have at least one entry, because it reads the last one.
        int count = _currentWayData.TappingDatas.Count;
        Debug.Log("UpdateCurrentWayData :" + _currentWayData.TappingDatas[count - 1].TappingMode);
    }

    bool IsSerials()
    {
        if (_currentWayData == null)
        {
            Debug.LogError("_currentWayData is null");
            return false;
        }
        int count = _currentWayData.TappingDatas.Count;
        if (count <= 0)
        {
            Debug.LogError("count <= 0");
            return false;
        }
        return TappingMode.Series == _currentWayData.TappingDatas[count - 1].TappingMode;
    }

    /// <summary>
    /// /设置灰色
    /// </summary>
    void SetMissColor()
    {
        if (null == Trail || null == SubWing1 || null == SubWing2)
        {
            return;
        }
        // Greys only while the flag is still true; in Interactive that is the frame a correct hold
        // is released.
        if (false == _interactCorrect)
        {
            return;
        }
        Trail.material.color = TorvoNo.Resdef.Color.Grey;
        SubWing1.GetComponent<MeshRenderer>().material.color = TorvoNo.Resdef.Color.Grey;
        SubWing2.GetComponent<MeshRenderer>().material.color = TorvoNo.Resdef.Color.Grey;
    }

    /// <summary>
    /// /设置绿色
    /// </summary>
    void SetGoodColor()
    {
        if (null == Trail || null == SubWing1 || null == SubWing2)
        {
            return;
        }
        Trail.material.color = TorvoNo.Resdef.Color.Green; 
        SubWing1.GetComponent<MeshRenderer>().material.color = TorvoNo.Resdef.Color.Green;
        SubWing2.GetComponent<MeshRenderer>().material.color = TorvoNo.Resdef.Color.Green;
    }
}
