/*
 * Application object whose instance setup initialises PoolManager and logs it.
 */
using UnityEngine;
using TorvoNo.MVC;
using TorvoNo;

public class MOTWApp : App
{
    public MOTWApp()
    {
    }

    public override void OnExitInstance()
    {
        base.OnExitInstance();
    }

    public override void OnInitInstance()
    {
        PoolManager.Init();
        Debug.Log("pool init");
    }
}
