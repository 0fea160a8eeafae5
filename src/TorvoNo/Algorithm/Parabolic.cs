using UnityEngine;

namespace TorvoNo.Algorithm
{
    /// <summary>
    /// Moves SourcePoint along a parabola to TargetPoint, HorizontalSpeed units a second along x,
    /// one step each FixedUpdate.
    /// </summary>
    public class Parabolic
    {
        private const float Gravity = 9.8f;

        private Vector3 _start;
        private float _duration;
        private float _time;
        private float _verticalSpeed;

        public Transform SourcePoint { get; set; }
        public Transform TargetPoint { get; set; }
        public float HorizontalSpeed { get; set; }

        /// <summary>
        /// Axes (1 or 0) on which arrival is checked.
        /// </summary>
        public Vector3 CheckDirection { get; set; }

        /// <summary>
        /// How near the source must come to the target on each checked axis.
        /// </summary>
        public Vector3 CheckPrecision { get; set; }

        public bool Moving { get; private set; }

        public void Start()
        {
            if (null == SourcePoint || null == TargetPoint || HorizontalSpeed <= 0)
            {
                Debug.LogError("parabolic source, target or speed is not set");
                return;
            }
            _start = SourcePoint.position;
            Vector3 end = TargetPoint.position;
            _duration = Mathf.Abs(end.x - _start.x) / HorizontalSpeed;
            _time = 0;
            // The rise that lands on the target's height when the horizontal distance is covered.
            _verticalSpeed = _duration > 0 ? (end.y - _start.y + Gravity * _duration * _duration / 2) / _duration : 0;
            Moving = true;
        }

        public void FixedUpdate()
        {
            if (!Moving)
            {
                return;
            }
            _time += Time.fixedDeltaTime;
            Vector3 end = TargetPoint.position;
            float t = _duration > 0 ? Mathf.Clamp01(_time / _duration) : 1;
            float y = _start.y + _verticalSpeed * _time - Gravity * _time * _time / 2;
            Vector3 pos = new Vector3(Mathf.Lerp(_start.x, end.x, t), t >= 1 ? end.y : y, Mathf.Lerp(_start.z, end.z, t));
            SourcePoint.position = pos;
            if (Arrived(pos, end) || t >= 1)
            {
                SourcePoint.position = end;
                Moving = false;
            }
        }

        private bool Arrived(Vector3 pos, Vector3 end)
        {
            return (CheckDirection.x == 0 || Mathf.Abs(pos.x - end.x) <= CheckPrecision.x)
                && (CheckDirection.y == 0 || Mathf.Abs(pos.y - end.y) <= CheckPrecision.y)
                && (CheckDirection.z == 0 || Mathf.Abs(pos.z - end.z) <= CheckPrecision.z);
        }
    }
}
