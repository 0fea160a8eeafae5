/*
 * Places a parapet obstacle and colours its interactive part. On Awake it finds the object tagged
 * SceneObjects and keeps its GameSceneObjects. InitObstracles, reached through ParapetMediator,
 * needs that reference; it then positions the object from a TappingData and moves it under the
 * Obstacles container.
 */
using TorvoNo.MVC;
using TorvoNo.Resdef;
using UnityEngine;


public class ParapetView : View
{
    private GameSceneObjects _gameSceneObjects;
    public GameObject Interactive;

    //偏移
    public float Offset;
    protected override void OnAwake()
    {
        Init();
    }

    protected override void InitMediator()
    {
        BindMediator(typeof(ParapetMediator));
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

    public void InitObstracles(TappingData data)
    {

        // If the scene lookup in Init failed, the obstacle is neither placed, reparented nor
        // coloured.
        if (null == _gameSceneObjects)
        {
            return;
        }
        //偏移
        float offset = data.Distance + Offset;

        // For example, Distance 10, Offset 0.5 and Y 1 give x = 10.5 and y = 2.137229; z stays 0.
        transform.position = new Vector3(offset, 2* data.Y+0.137229f, 0);
        // Assigning parent keeps the world position that was just set.
        transform.parent = _gameSceneObjects.Obstacles.transform;

        if (null != Interactive)
        {
            Interactive.GetComponent<MeshRenderer>().material.color = TorvoNo.Resdef.Color.Green;
        }
    }


    public void ChangeColor(UnityEngine.Color color)
    {
        if(null == Interactive)
        {
            return;
        }

        Interactive.GetComponent<MeshRenderer>().material.color = color;
    }
}
