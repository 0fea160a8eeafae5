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
        // Set on the timer's thread; the hide itself runs in Update on the main thread.
        private volatile bool _elapsed;

        public float Time = 1.5f;
        // Use this for initialization
        void Start()
        {
            // Time is in seconds and the timer counts milliseconds.
            _timer = new System.Timers.Timer(Time * 1000);
            _timer.Elapsed += OnTimer;
            _timer.Start();
        }

        // Update is called once per frame
        void Update()
        {
            if (_elapsed)
            {
                _elapsed = false;
                gameObject.SetActive(false);
            }
        }

        private void OnTimer(object source,ElapsedEventArgs e)
        {
            _elapsed = true;
            // Stopping after the first Elapsed makes the hide happen only once; otherwise the
            // timer repeats every interval.
            _timer.Stop();
        }
    }
}
