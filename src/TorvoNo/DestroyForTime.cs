using UnityEngine;

namespace TorvoNo
{
    /// <summary>
    /// 时间销毁物体
    /// </summary>
    public class DestroyForTime : MonoBehaviour
    {
        public float Time = 1.5f;
        // Use this for initialization
        void Start()
        {
            // Time counts seconds from Start. Inside this class the field hides UnityEngine.Time.
            Destroy(gameObject, Time);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
