/*
 * Drives one wall brick through a CrashWallBrick helper. OnAwake hands the helper the brick's
 * GameObject, starting local position, rotation and material colour, plus a fixed +x direction.
 * Crash sets the impact centre before triggering the helper, and Refresh delegates to it.
 */
using UnityEngine;
using TorvoNo.MVC;
using TorvoNo.DoTween;

public class BrickView : View
{
    CrashWallBrick _crashWallBrick = new CrashWallBrick();

    public BrickView()
    {

    }

    protected override void OnAwake()
    {
        Init();
    }

    protected override void InitMediator()
    {
        BindMediator(typeof(BrickMediator));
    }

    public void Crash(Vector3 center)
    {
        _crashWallBrick.CenterPoint = center;
        _crashWallBrick.Crash();
    }

    void Init()
    {
        _crashWallBrick.BrickGO = gameObject;
        _crashWallBrick.Direction = new Vector3(1, 0, 0);
        _crashWallBrick.InitLocalPosition = transform.localPosition;
        _crashWallBrick.InitRotation = transform.rotation;
        MeshRenderer meshRender = GetComponent<MeshRenderer>();
        // Reading material gives this renderer its own material instance in Unity.
        _crashWallBrick.InitColor = meshRender.material.color;
    }

    public void Refresh()
    {
        _crashWallBrick.Refresh();
    }
}
