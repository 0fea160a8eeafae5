using UnityEngine;

namespace TorvoNo
{
    /// <summary>
    /// 相机路径项
    /// </summary>
    public class CameraPathItem
    {
        /// <summary>
        /// 位置
        /// </summary>
        public Vector3 Position;
        /// <summary>
        /// 旋转
        /// </summary>
        public Quaternion Rotation;
        /// <summary>
        /// 移动所用时间
        /// </summary>
        public float MovingTime;

        /// <summary>
        /// Field of view and near clip plane at this point, interpolated toward the next item's
        /// values.
        /// </summary>
        public float FieldOfView;

        public float NearClipPlane;
    }
}
