/*
 * Makes sure the attached camera renders a depth texture. The mode is changed only when it is
 * None, so any depth mode already set is kept.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour {
    void Start()
    {
        Set();
    }

    void Set()
    {
        if(this.GetComponent<Camera>().depthTextureMode == DepthTextureMode.None)
        {
            this.GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
