/*
 * Places one runway segment along x from a RunwayData and positions its begin, end and equalizer
 * triggers relative to the runway's ends. It then spawns a pooled obstacle prefab for each tapping
 * entry up to the first WayEnd. Each spawned obstacle gets its TappingData through the pool
 * callback, which sends it on as an InitObstracles event so the obstacle's mediator can set itself
 * up. DestroyRunway returns the segment and the recorded obstacles to the pool.
 */
using System.Collections.Generic;
using TorvoNo;
using TorvoNo.MVC;
using TorvoNo.Resdef;
using UnityEngine;

/// <summary>
/// 跑道视图
/// </summary>
public class RunwayView : View
{
    public GameObject Runway;
    public GameObject WayBeginPoint;
    public GameObject WayEndTrigger;
    public GameObject LineEqualizerTrigger;
    public GameObject Interactive;

    GameSceneObjects _gameSceneObjects;

    List<GameObject> _obstacles = new List<GameObject>();
    /// <summary>
    /// Height of the runway, also written into every spawned obstacle's TappingData.
    /// </summary>
    public float Y = 1.5f;
    public RunwayView()
    {
    }

    protected override void InitMediator()
    {
        BindMediator(typeof(RunwayMediator));
    }

    protected override void OnAwake()
    {
        Init();
    }

    protected override void OnStart()
    {
    }

    void Init()
    {
        var go = GameObject.FindWithTag("SceneObjects");
        if (null == go)
        {
            Debug.LogError("go is null");
            return;
        }
        _gameSceneObjects = go.GetComponent<GameSceneObjects>();
        if (null == _gameSceneObjects)
        {
            Debug.LogError("GameSceneObjects is null");
            return;
        }
    }

    public void InitRunway(RunwayData data)
    {
        if (null == _gameSceneObjects || null == Runway || null == WayBeginPoint || null == WayEndTrigger)
        {
            Debug.LogError("InitRunway is null");
            return;
        }
        // Cleared here because DestroyRunway leaves the list filled.
        _obstacles.Clear();
        // Example: Distance 10 and Size 20 give a centre x of 20, so the runway spans 10 to 30.
        float distance = data.Distance + data.Size / 2.0f;
        transform.position = new Vector3(distance, Y, 0);
        Runway.transform.position = new Vector3(distance, Runway.transform.position.y, Runway.transform.position.z);
        Runway.transform.localScale = new Vector3(data.Size, Runway.transform.localScale.y, Runway.transform.localScale.z);
        transform.parent = _gameSceneObjects.Runway.transform;

        // In the same example the begin point is at 20 - 10 + 1 = 11.
        distance = Runway.transform.position.x - Runway.transform.localScale.x/2.0f + 1.0f;
        WayBeginPoint.transform.position = new Vector3(distance, WayBeginPoint.transform.position.y, WayBeginPoint.transform.position.z);
        // The first runway segment hides its begin point.
        if(data.index == 1)
        {
            WayBeginPoint.SetActive(false);
        }
        else
        {
            WayBeginPoint.SetActive(true);
        }

        // In the same example the end trigger sits 0.25 inside the far end at 29.75, and the
        // equalizer below sits 0.1 inside at 29.9.
        distance = Runway.transform.position.x + Runway.transform.localScale.x / 2.0f- 0.25f;
        WayEndTrigger.transform.position = new Vector3(distance, WayEndTrigger.transform.position.y, WayEndTrigger.transform.position.z);

        distance = Runway.transform.position.x + Runway.transform.localScale.x / 2.0f- 0.1f;
        LineEqualizerTrigger.transform.position = new Vector3(distance,LineEqualizerTrigger.transform.position.y,LineEqualizerTrigger.transform.position.z);

        foreach (TappingData val in data.TappingDatas)
        {
            // A WayEnd entry is not spawned. It only styles the Interactive marker, using the hold
            // material in series mode, and ends the loop, so any later entries are skipped.
            if (val.TappingType == TappingType.WayEnd)
            {
                if (val.TappingMode == TappingMode.Series)
                {
                    Material material;
                    if (ResourcesManager.LoadMaterials(TorvoNo.Resdef.Materials.Type.InteractiveHold, out material))
                    {
                        Interactive.GetComponent<MeshRenderer>().material = material;
                        UnityEngine.Color c = TorvoNo.Resdef.Color.Green;
                        TorvoNo.Resdef.Color.SetHdrIntensity(ref c, 0.5f);
                        Interactive.GetComponent<MeshRenderer>().material.color = c;
                    }
                    else
                    {
                        Debug.LogError("load material error!");
                    }
                }
                else if(Interactive!=null)
                {
                    UnityEngine.Color c = TorvoNo.Resdef.Color.Green;
                    Interactive.GetComponent<MeshRenderer>().material.color = c;
                }
                break;
            }
            TorvoNo.Resdef.Prefab.Type type = GetPrefabTypeByTappingType(val.TappingType);
            // The pool hands val back to ObstaclesRestart, which sends it to the new object.
            val.Y = Y;
            GameObject obj = PoolManager.GetInstance(type, ObstaclesRestart, val);
            // Recorded so DestroyRunway can return the obstacle to the pool.
            _obstacles.Add(obj);
        }
    }
    void ObstaclesRestart(GameObject go, object param)
    {
        // If the data is null, nothing is sent.
        var data = (TappingData)param;
        if (null == data)
        {
            return;
        }
        DispatchObject(go, ObstaclesEvent.InitObstracles, data);
    }
    
    TorvoNo.Resdef.Prefab.Type GetPrefabTypeByTappingType(TappingType type)
    {
        switch (type)
        {
            case TappingType.Parapet:
                return TorvoNo.Resdef.Prefab.Type.Parapet;
            case TappingType.HighTrack:
                return TorvoNo.Resdef.Prefab.Type.HighTrack;
            case TappingType.LowTrack:
                return TorvoNo.Resdef.Prefab.Type.LowTrack;
            case TappingType.MidTrack:
                return TorvoNo.Resdef.Prefab.Type.MidTrack;
            case TappingType.Sphere:
                return TorvoNo.Resdef.Prefab.Type.Sphere;
            case TappingType.Wall:
                return TorvoNo.Resdef.Prefab.Type.Wall;
            default:
                // Types with no mapping fall back to a sphere.
                return TorvoNo.Resdef.Prefab.Type.Sphere;
        }
    }
    public void DestroyRunway()
    {
        PoolManager.Destroy(gameObject);
        foreach (var go in _obstacles)
        {
            PoolManager.Destroy(go);
        }
    }
}
