/*
 * Moves a scene object along the x axis at a walk, run or slow-run speed, or along a parabola
 * toward a given transform when flying, with every step driven from FixedUpdate. Trigger colliders
 * it enters or leaves send runway requests. Track trigger pairs switch a flag that controls when
 * the player may resume. Resuming is polled by coroutines: Resume waits until the object is not
 * flying and sits before a tapping point more than 2 units ahead. PlayerResume then waits for the
 * flag and sends PlayerEvent.Resume half a second after playing the particle.
 */
using TorvoNo.Algorithm;
using TorvoNo.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingTargetView : View
{
    /// <summary>
    /// Only controls straight-line movement; Flying ignores it and relies on the parabola's own
    /// Moving state.
    /// </summary>
    private bool _moving = false;
    private MovingType _movingType = MovingType.Walk;


    public ParticleSystem ResumeParticle;


    /// <summary>
    /// Units per second along x; Fly, Run, RunSlow and Walk each overwrite it.
    /// </summary>
    private float _speed = Utildef.WalkSpeed;
    private Parabolic _parabolic = new Parabolic();

    /// <summary>
    /// A track Good trigger clears it and the matching End trigger sets it again; PlayerResume
    /// polls it every frame.
    /// </summary>
    private bool _canResume = true;

    protected override void OnStart()
    {
        Init();

        StartMoving();
    }

    protected override void OnUpdate()
    {

    }

    protected override void InitMediator()
    {
        BindMediator(typeof(MovingTargetMediator));
    }

    void FixedUpdate()
    {
        // Once Fly is set, the straight-line step is skipped until Run, RunSlow or Walk changes
        // the mode.
        if (_movingType == MovingType.Fly)
        {
            Flying();
        }
        else
        {
            Moving();
        }
    }

    void Init()
    {

    }

    void StartMoving()
    {
        _moving = true;
    }

    void StopMoving()
    {
        _moving = false;
    }

    void Moving()
    {
        if (_moving)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so a speed of 4 with a
            // 0.02 step moves 0.08 units per call.
            transform.position += new Vector3(Time.deltaTime * _speed, 0, 0);
        }
    }

    void Flying()
    {
        if (_parabolic.Moving)
        {
            _parabolic.FixedUpdate();
        }
    }

    public void Fly(Transform target)
    {
        // Setting the mode to Fly makes FixedUpdate switch to the parabola steps from the next
        // physics step on.
        _speed = Utildef.RunSpeed;
        _movingType = MovingType.Fly;
        _parabolic.SourcePoint = transform;
        _parabolic.TargetPoint = target;
        _parabolic.HorizontalSpeed = 4;
        _parabolic.CheckDirection = new Vector3(1, 1, 0);
        _parabolic.CheckPrecision = new Vector3(0.15f, 0.15f, 0);
        _parabolic.Start();
    }

    public void FlyFinish()
    {
        DispatchCommand(RunwayCommandEvent.RequestLastRunway);
    }

    /// <summary>
    /// Runs when a WayBeginTrigger is entered: it asks for the current and last runway, then
    /// resumes the player at once, without the _canResume wait or the delay that PlayerResume uses.
    /// </summary>
    private void FlyFinishTrigger()
    {
        DispatchCommand(RunwayCommandEvent.RequestCurrentRunway);
        DispatchCommand(RunwayCommandEvent.RequestLastRunway);

        if (null != ResumeParticle)
        {
            ResumeParticle.Play();
        }
        DispatchMediator(PlayerEvent.Resume);
    }

    void AllowResume(bool allow)
    {
        _canResume = allow;
    }

    public void CheckPlayerResume()
    {
        StartCoroutine(PlayerResume());
    }

    /// <summary>
    /// Polls once per frame until _canResume is true, then plays the particle and schedules the
    /// Resume event 0.5 seconds later; the loop ends after that single scheduling.
    /// </summary>
    IEnumerator PlayerResume()
    {
        while (true)
        {
            if (_canResume)
            {
                if (null != ResumeParticle)
                {
                    ResumeParticle.Play();
                }
                // Invoke finds ResumeDelay by its name, so renaming that method breaks this call.
                Invoke("ResumeDelay", 0.5f);
                break;
            }
            yield return 0;
        }
    }

    void ResumeDelay()
    {
        DispatchMediator(PlayerEvent.Resume);
    }

    public void RunSlow()
    {
        _speed = Utildef.RunSlowSpeed;
        _movingType = MovingType.RunSlow;
    }

    public void Run()
    {
        _speed = Utildef.RunSpeed;
        _movingType = MovingType.Run;
    }

    public void Walk()
    {
        _speed = Utildef.WalkSpeed;
        _movingType = MovingType.Walk;
    }


    void OnTriggerEnter(Collider other)
    {


        // Entering WayEndTrigger does nothing; its runway request happens on exit, in
        // OnTriggerExit.
        if ("WayEndTrigger" == other.tag)
        {

        }
        else if ("WayBeginTrigger" == other.tag)
        {
            Debug.Log("way begin triger target");
            FlyFinishTrigger();
        }
        else if ("LowTrackGoodTrigger" == other.tag)
        {
            Debug.Log("mid++++++2");
            // Each Good trigger blocks resuming and the End trigger of the same track allows it
            // again, so a pending PlayerResume waits until the track end is reached.
            AllowResume(false);
        }
        else if ("LowTrackEndTrigger" == other.tag)
        {
            Debug.Log("mid++++++4");
            AllowResume(true);
        }
        else if ("MidTrackGoodTrigger" == other.tag)
        {
            Debug.Log("mid++++++");
            AllowResume(false);
        }
        else if ("MidTrackEndTrigger" == other.tag)
        {
            AllowResume(true);
            Debug.Log("mid------");
        }
        else if ("HighTrackGoodTrigger" == other.tag)
        {
            Debug.Log("mid++++++5");
            AllowResume(false);
        }
        else if ("HighTrackEndTrigger" == other.tag)
        {
            Debug.Log("mid++++++6");
            AllowResume(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if ("WayEndTrigger" == other.tag)
        {
            Debug.Log("moving target trigger exit");
            DispatchCommand(RunwayCommandEvent.RequestNextRunway);
        }
    }

    public void CheckResume(RunwayData data)
    {
        StartCoroutine(Resume(data));
    }

    /// <summary>
    /// Checks once per frame whether the player can resume at the current x: while flying it only
    /// waits, with no runway data it resumes at once, and otherwise it scans the tapping points.
    /// </summary>
    IEnumerator Resume(RunwayData data)
    {
        bool running = true;
        while (running)
        {
            var pos = transform.position;
            int index = 0;

            if (_movingType == MovingType.Fly)
            {
                yield return 0;
                continue;
            }

            if (null == data)
            {
                Debug.Log("zzz");
                CheckPlayerResume();
                running = false;
                break;
            }
            index = 0;
            TappingData preData = null;
            foreach (var tapping in data.TappingDatas)
            {
                // A point qualifies when it is more than 2 units ahead, is not the last point, and
                // the point before it is already behind or absent. For example, at x = 10 with
                // points 8, 15 and 20, point 15 is 5 ahead and 8 is behind, so resuming starts. At
                // x = 14 point 15 is only 1 ahead and 20 is the last point, so the check repeats
                // next frame.
                if (tapping.Distance - pos.x > 2 && index < data.TappingDatas.Count - 1)
                {
                    {
                        if (null == preData || (null != preData && preData.Distance < pos.x))
                        {
                            Debug.LogFormat("xxx distance:{0} posx:{1} lcoalx:{2}", tapping.Distance, pos.x,transform.localPosition.x);
                            CheckPlayerResume();

                            running = false;
                            break;
                        }
                    }
                }
                preData = tapping;
                index++;
            }

            // Yielding an int waits one frame in Unity, the same as yield return 0.
            yield return 5;
        }
    }
}
