using UnityEngine;
using System.Timers;

namespace TorvoNo
{
    /// <summary>
    /// 根据时间隐藏物体
    /// </summary>
    public class DisableForTime : MonoBehaviour
    {
        private System.Timers.Timer _timer;

        public float Time = 1.5f;
        // Use this for initialization
        void Start()
        {
            _timer = new System.Timers.Timer(Time);
            _timer.Elapsed += OnTimer;
            _timer.Start();
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void OnTimer(object source,ElapsedEventArgs e)
        {
            gameObject.SetActive(false);
            // Stopping after the first Elapsed makes the hide happen only once; otherwise the
            // timer repeats every interval.
            _timer.Stop();
        }
    }
}
