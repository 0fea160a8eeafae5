using System.Collections.Generic;
using UnityEngine;

namespace TorvoNo
{
    /// <summary>
    /// 相机路径
    /// </summary>
    public class CameraPath
    {
        /// <summary>
        /// 相机点到达委托
        /// </summary>
        /// <param name="index"></param>
        public delegate void CameraPointReachDelegate(int index);
        /// <summary>
        /// 相机点到达事件
        /// </summary>
        public event CameraPointReachDelegate CameraPointReachEvent;
        /// <summary>
        /// 获取或设置是否循环
        /// </summary>
        public bool Loop { get; set; }
        /// <summary>
        /// 获取或设置相机当前位置
        /// </summary>
        public Transform Transform { get; set; }
        /// <summary>
        /// 获取或设置运动过渡
        /// </summary>
        public float Smooth { get; set; }
        /// <summary>
        /// 获取或设置相机
        /// </summary>
        public Camera Camera { get; set; }

        /// <summary>
        /// _curIndex is the item the camera is leaving, and _time is the seconds spent on that
        /// segment.
        /// </summary>
        private int _curIndex;
        private float _time;     

        private Vector3 _offsetTotal;
        private readonly List<CameraPathItem> _pathList = new List<CameraPathItem>();

        /// <summary>
        /// 相机路径构造
        /// </summary>
        public CameraPath()
        {
            Loop = false;
            Smooth = 1;
        }
        /// <summary>
        /// 添加路径项
        /// </summary>
        /// <param name="item"></param>
        public void AddPathItem(CameraPathItem item)
        {
            _pathList.Add(item);
        }
        /// <summary>
        /// 初始化路径
        /// </summary>
        /// <param name="items"></param>
        public void InitPath(CameraPathItem[] items)
        {
            foreach (var item in items)
            {
                _pathList.Add(item);
            }
        }
        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="offset"></param>
        public void Moving(Vector3 offset)
        {
            // Call this once per frame, because segment time advances by Time.deltaTime. Transform
            // must also be set.
            if (null == Camera)
                return;

            if (_pathList.Count <= 0)
                return;

            // Past the last item the camera leaves the path and simply moves by each offset.
            if (_curIndex >= _pathList.Count)
            {
                Transform.position += offset;
                return;
            }

            // Offsets accumulate and shift every path point, so the path moves with them. Only a
            // loop restart clears them.
            _offsetTotal += offset;

            // A segment ends once its elapsed time is within 0.01 s of MovingTime or past it. The
            // event then gets the index of the item being left next.
            if (_time >= _pathList[_curIndex].MovingTime - 0.01f)
            {
                _curIndex++;
                _time = 0;
                if(CameraPointReachEvent!=null)
                {
                    CameraPointReachEvent(_curIndex);
                }
            }
            // On the last item the camera is pinned to it. _time does not advance here, so the
            // index only moves past this item if its MovingTime is at most 0.01.
            if (_curIndex >= _pathList.Count - 1)
            {
                var index = _pathList.Count - 1;
                Transform.rotation = _pathList[index].Rotation;
                Camera.fieldOfView = _pathList[index].FieldOfView;
                Camera.nearClipPlane = _pathList[index].NearClipPlane;
                Transform.position = _pathList[index].Position + _offsetTotal;
            }
            else
            {
                // Example: MovingTime 2, Smooth 1 and 0.5 s elapsed give 0.25. Lerp clamps at 1,
                // so a Smooth above 1 arrives early and holds. MovingTime must be nonzero.
                var lerper = 1f / _pathList[_curIndex].MovingTime * _time * Smooth;
                Transform.position = Vector3.Lerp(_pathList[_curIndex].Position + _offsetTotal, _pathList[_curIndex + 1].Position + _offsetTotal, lerper);
                Transform.rotation = Quaternion.Lerp(_pathList[_curIndex].Rotation, _pathList[_curIndex + 1].Rotation, lerper);
                 if (Camera.fieldOfView != _pathList[_curIndex + 1].FieldOfView)
                     Camera.fieldOfView = Mathf.Lerp(_pathList[_curIndex].FieldOfView, _pathList[_curIndex + 1].FieldOfView, lerper);
                 if (Camera.nearClipPlane != _pathList[_curIndex + 1].NearClipPlane)
                     Camera.nearClipPlane = Mathf.Lerp(_pathList[_curIndex].NearClipPlane, _pathList[_curIndex + 1].NearClipPlane, lerper);
                _time += Time.deltaTime;
            }
            // Looping restarts at the first item with the accumulated offset cleared.
            if (Loop && _curIndex >= _pathList.Count)
            {
                _curIndex = 0;
                _offsetTotal = Vector3.zero;
            }
        }
    }
}
