/*
 * Drives the same zigzag music line as a three-state animation. Start lays out and draws the line
 * and snapshots node positions. SetClip loads a clip paused and Play starts it; only while it
 * plays does Update move nodes and redraw. In Normal the points follow the averaged spectrum.
 * LeaveWay snapshots positions and switches to Leave, where each node chases its predecessor's
 * last position. EnterWay switches to Enter, where nodes ease back into the layout until the tail
 * end is within 1 unit of its start, which returns the state to Normal.
 */
using UnityEngine;

namespace TorvoNo
{
    /// <summary>
    /// 单行音乐动画
    /// </summary>
    public class LineVisualizerEx : MonoBehaviour
    {
        public GameObject[] PointObjects;                                                       //点对象数组
        public GameObject HeadBeginPoint;                                                       //头部开始点
        public GameObject HeadEndPoint;                                                         //头部结束点                                                      
        public GameObject TailBeginPoint;                                                       //尾部开始点
        public GameObject TailEndPoint;                                                         //尾部结束点
        public GameObject MeshLines;                                                            //线的父物体
        public Material Material;                                                               //线条材质

        private AudioSource _audio;                                                             //AudioSource声音来源

        private GameObject[] _lines;                                                            //点对象之间的线
        private GameObject _headBeginLine;                                                      //头部连接开始点的线
        private GameObject _headEndLine;                                                        //头部连接最后一个点的线
        private GameObject _tailBeginLine;                                                      //尾部连接最后一个点的线
        private GameObject _tailEndLine;                                                        //尾部连接结束点的线

        public float PointSpace = 0.4f;                                                         //点对象之间的间距
        public float Radius = 0.02f;                                                            //圆半径
        public Vector3 StartPos = new Vector3(1.2f, 2.2f, -3.05f);                              //顶部最左端的初始位置
        public float MinHeight = 0.2f;                                                          //移动的最低高度
        public float MaxHeight = 1.5f;                                                          //移动的最高高度
        public float Smooth = 20f;                                                              //移动平滑系数
        /// <summary>
        /// Both are multiplied by deltaTime to give the lerp factor: 5 at 60 fps moves a node about
        /// 8% of its remaining distance per frame.
        /// </summary>
        public float LeaveSmooth = 5f;                                                          //位置恢复平滑系数
        public float EnterSmooth = 5f;                                                          //出现平滑系数

        /// <summary>
        /// Read each frame by UpdatePointPos. It is set by LeaveWay and EnterWay, and switched to
        /// Normal by UpdateEnterPointPos once Enter arrives.
        /// </summary>
        private LineVisualizerState _lineVisualizerState;                                       //线音乐状态      

        /// <summary>
        /// World-space targets for the Leave state. UpdateLeavePointPos overwrites each one every
        /// frame with the current position of the node it stands for.
        /// </summary>
        private Vector3 _headBeginPosCopy;                                                      //头部开始点位置拷贝
        private Vector3 _headEndPosCopy;                                                        //头部结束点位置拷贝
        private Vector3[] _pointPosCopy;                                                        //点位置拷贝
        private Vector3 _tailBeginPosCopy;                                                      //尾部开始点位置拷贝
        /// <summary>
        /// Local position, because InitPointPosEx compares local positions when it checks arrival.
        /// </summary>
        private Vector3 _tailEndOriginalPos;                                                    //尾部结束点初始位置

        /// <summary>
        /// The fixed x offset from TailBeginPoint to TailEndPoint, used by every layout step.
        /// </summary>
        private Vector3 _tailEndPosLength = new Vector3(4.2f, 0, 0);                            //尾部结束点的长度

        private void Start()
        {
            // _lines must exist before InitVisualizer draws into it. InitVisualizer also allocates
            // _pointPosCopy, which the snapshot and move methods index.
            _lines = new GameObject[PointObjects.Length];
            InitVisualizer();
           
        }

        private void Update()
        {
            // Nothing moves before SetClip has set _audio, or while the source is paused, so Leave
            // and Enter transitions pause along with the music.
            if (_audio != null && _audio.isPlaying)
            {
                UpdatePointPos();
                UpdateVisualizer();
            }
        }

        /// <summary>
        /// 设置音频
        /// </summary>
        public void SetClip(AudioClip clip)
        {
            Debug.Log("SetClip");
            // Plays without looping and pauses at once, so Update stays idle until Play. Play and
            // IsPlaying need SetClip to have run first, since _audio starts null.
            _audio = AudioManager.PlayMusic(clip, false);
            _audio.Pause();
        }

        /// <summary>
        /// 开始播放
        /// </summary>
        public void Play()
        {
            // Resumes the source that SetClip paused.
            _audio.Play();
            Debug.Log("play");
        }

        /// <summary>
        /// 初始化点对象位置拷贝
        /// </summary>
        private void InitPointPosCopy()
        {
            var pointCount = PointObjects.Length;
            if (pointCount <= 0)
                return;

            // Current world positions become the first targets for Leave; HeadBeginPoint's
            // position is the one HeadEndPoint chases.
            _headBeginPosCopy = HeadBeginPoint.transform.position;
            _headEndPosCopy = HeadEndPoint.transform.position;
            for (var i = 0; i < pointCount; i++)
            {
                // Relies on _pointPosCopy being allocated in InitVisualizer, so Start must have
                // run first.
                _pointPosCopy[i] = PointObjects[i].transform.position;
            }
            _tailBeginPosCopy = TailBeginPoint.transform.position;
        }

        /// <summary>
        /// 初始化点对象位置
        /// </summary>
        private void InitPointPos()
        {
            var pointCount = PointObjects.Length;
            if (pointCount <= 0)
                return;

            // Puts every node straight onto the layout that InitVisualizer uses and refreshes the
            // point snapshots, with no easing and no drawing. The lines follow on the next
            // UpdateVisualizer.
            HeadBeginPoint.transform.localPosition = StartPos;
            HeadEndPoint.transform.localPosition = HeadBeginPoint.transform.localPosition - new Vector3(PointSpace, 0, 0);

            var preItem = HeadBeginPoint.transform.position;
            var lastItem = HeadEndPoint.transform.position;
            preItem = lastItem;
            for (var i = 0; i < pointCount; i++)
            {
                var tempPos = new Vector3(preItem.x - (i == 0 ? (i + 1) * PointSpace / 2 : (i + 1) * PointSpace), preItem.y + PointSpace * ((i + 1) % 2 == 0 ? 1 : -1), preItem.z);
                PointObjects[i].transform.position = tempPos;

                _pointPosCopy[i] = PointObjects[i].transform.position;
            }
            var tmp = new Vector3(PointObjects[pointCount - 1].transform.position.x - PointSpace / 2, preItem.y, preItem.z);
            TailBeginPoint.transform.position = tmp;
            TailEndPoint.transform.position = TailBeginPoint.transform.position - _tailEndPosLength;
        }
        /// <summary>
        /// 初始化点对象位置
        /// </summary>
        private bool InitPointPosEx()
        {
            var pointCount = PointObjects.Length;
            // With no points this always returns false, so the Enter state never ends.
            if (pointCount <= 0)
                return false;

            HeadBeginPoint.transform.localPosition = StartPos;
            // HeadBeginPoint snaps to StartPos, while HeadEndPoint and every later node ease
            // toward their layout spot by EnterSmooth * deltaTime each frame.
            HeadEndPoint.transform.localPosition = Vector3.Lerp(HeadEndPoint.transform.localPosition, HeadBeginPoint.transform.localPosition - new Vector3(PointSpace, 0, 0), Time.deltaTime * EnterSmooth);

            var preItem = HeadBeginPoint.transform.localPosition;
            var lastItem = HeadEndPoint.transform.localPosition;
            // Targets come from HeadEndPoint's current, still-easing position, so the goal of the
            // whole layout slides along as HeadEndPoint settles.
            preItem = lastItem;
            for (var i = 0; i < pointCount; i++)
            {
                var tempPos = new Vector3(preItem.x - (i == 0 ? (i + 1) * PointSpace / 2 : (i + 1) * PointSpace), preItem.y + PointSpace * ((i + 1) % 2 == 0 ? 1 : -1), preItem.z);
                PointObjects[i].transform.localPosition = Vector3.Lerp(PointObjects[i].transform.localPosition, tempPos, Time.deltaTime * EnterSmooth);
            }
            var tmp = new Vector3(PointObjects[pointCount - 1].transform.localPosition.x - PointSpace / 2, preItem.y, preItem.z);
            TailBeginPoint.transform.localPosition = Vector3.Lerp(TailBeginPoint.transform.localPosition, tmp,
                Time.deltaTime * EnterSmooth);
            // TailEndPoint eases toward TailBeginPoint's freshly moved position, so it trails the
            // other nodes and arrives last.
            TailEndPoint.transform.localPosition = Vector3.Lerp(TailEndPoint.transform.localPosition, TailBeginPoint.transform.localPosition - _tailEndPosLength, Time.deltaTime * EnterSmooth);

            // Arrival is judged by TailEndPoint alone, within 1 unit of where InitVisualizer
            // placed it; a false result keeps the state in Enter.
            var dis = Vector3.Distance(TailEndPoint.transform.localPosition, _tailEndOriginalPos);
            if (dis <= 1)
                return true;
            return false;
        }

        /// <summary>
        /// 点对象全部向左离开方式
        /// </summary>
        public void LeaveWay()
        {
            // The snapshot must come before the state switch, since UpdateLeavePointPos reads it
            // on its first frame.
            InitPointPosCopy();
            _lineVisualizerState = LineVisualizerState.Leave;
        }
        /// <summary>
        /// 点对象从左向右出现
        /// </summary>
        public void EnterWay()
        {
            // No snapshot is taken here; InitPointPosEx eases the nodes from wherever Leave left
            // them.
            _lineVisualizerState = LineVisualizerState.Enter;
        }

        /// <summary>
        /// 初始化可视化图
        /// </summary>
        private void InitVisualizer()
        {
            var pointCount = PointObjects.Length;
            if (pointCount <= 0)
                return;
            // This is the only place _pointPosCopy is allocated, sized one entry per point.
            _pointPosCopy = new Vector3[pointCount];
            var index = 0;
            HeadBeginPoint.transform.localPosition = StartPos;
            HeadEndPoint.transform.localPosition = HeadBeginPoint.transform.localPosition - new Vector3(PointSpace, 0, 0);

            var preItem = HeadBeginPoint.transform.position;
            var lastItem = HeadEndPoint.transform.position;
            _headBeginPosCopy = HeadBeginPoint.transform.position;
            _headEndPosCopy = HeadEndPoint.transform.position;
            DrawVisualizer(ref _headBeginLine, preItem, lastItem, Material, Radius);
            preItem = lastItem;
            for (var i = 0; i < pointCount; i++)
            {
                // The same zigzag as in LineVisualizer: with PointSpace 0.4, points sit 0.2, 0.8,
                // 1.2, ... from HeadEndPoint in x, alternately 0.4 below and above it.
                var tempPos = new Vector3(preItem.x - (i == 0 ? (i + 1) * PointSpace / 2 : (i + 1) * PointSpace), preItem.y + PointSpace * ((i + 1) % 2 == 0 ? 1 : -1), preItem.z);
                PointObjects[i].transform.position = tempPos;
                _pointPosCopy[i] = PointObjects[i].transform.position;
                if (i == 0)
                {
                    DrawVisualizer(ref _headEndLine, preItem, PointObjects[i].transform.position, Material, Radius);
                }
                else if (i > 0)
                {
                    DrawVisualizer(ref _lines[index++], PointObjects[i - 1].transform.position, PointObjects[i].transform.position, Material, Radius);
                }
            }
            var tmp = new Vector3(PointObjects[pointCount - 1].transform.position.x - PointSpace / 2, preItem.y, preItem.z);
            TailBeginPoint.transform.position = tmp;
            TailEndPoint.transform.position = TailBeginPoint.transform.position - _tailEndPosLength;
            _tailBeginPosCopy = TailBeginPoint.transform.position;
            // Recorded once here and compared against on every Enter frame.
            _tailEndOriginalPos = TailEndPoint.transform.localPosition;
           
            // The tail segments end at the moved TailBeginPoint and TailEndPoint, the same objects
            // that UpdateVisualizer reads later.
            DrawVisualizer(ref _tailBeginLine, PointObjects[pointCount - 1].transform.position, TailBeginPoint.transform.position, Material, Radius);
            DrawVisualizer(ref _tailEndLine, TailBeginPoint.transform.position, TailEndPoint.transform.position, Material, Radius);
        }
        /// <summary>
        /// 更新可视化图
        /// </summary>
        private void UpdateVisualizer()
        {
            var pointCount = PointObjects.Length;
            if (pointCount <= 0)
                return;

            var index = 0;
            var preItem = HeadBeginPoint.transform.localPosition;
            var lastItem = HeadEndPoint.transform.localPosition;
            DrawVisualizer(ref _headBeginLine, preItem, lastItem, Material, Radius);
            preItem = lastItem;

            for (var i = 0; i < pointCount; i++)
            {
                if (i == 0)
                {
                    DrawVisualizer(ref _headEndLine, preItem, PointObjects[i].transform.localPosition, Material, Radius);
                }
                else if (i > 0)
                {
                    DrawVisualizer(ref _lines[index++], PointObjects[i - 1].transform.localPosition, PointObjects[i].transform.localPosition, Material, Radius);
                }
            }
            // Unlike the head and the points, the tail segments take their ends from the tail
            // objects, which each of the three states moves.
            DrawVisualizer(ref _tailBeginLine, PointObjects[pointCount - 1].transform.localPosition, TailBeginPoint.transform.localPosition, Material, Radius);
            DrawVisualizer(ref _tailEndLine, TailBeginPoint.transform.localPosition, TailEndPoint.transform.localPosition, Material, Radius);
        }

        /// <summary>
        /// Creates a line under MeshLines the first time a slot is empty and only moves its
        /// vertices afterwards. Without MeshLines the slot stays null, and creation is tried again
        /// on the next call.
        /// </summary>
        private void DrawVisualizer(ref GameObject obj, Vector3 startPositon, Vector3 endPosition, Material material, float radius)
        {
            if (null == obj)
            {
                if (null == MeshLines)
                {
                    return;
                }
                obj = DrawMeshLine.Draw(MeshLines.transform, startPositon, endPosition, material, Radius);
            }
            else
            {
                DrawMeshLine.UpdateVertices(obj, startPositon, endPosition, Radius);
            }
        }

        /// <summary>
        /// 更新正常对象点位置
        /// </summary>
        /// <param name="averageSpectrumData">均频谱数据</param>
        private void UpdateNormalPointPos(int pointCount,float[] averageSpectrumData)
        {
            // HeadEndPoint snaps back to its layout spot every frame, so any gap left over from
            // Enter closes at once.
            HeadEndPoint.transform.localPosition = HeadBeginPoint.transform.localPosition - new Vector3(PointSpace, 0, 0);
            for (var i = 0; i < pointCount; i++)
            {
                var curPos = PointObjects[i].transform.localPosition;
                // A point below StartPos.y moves further down, otherwise up, by MinHeight + s *
                // (MaxHeight - MinHeight). It is eased by Smooth * deltaTime and clamped to at most
                // MaxHeight from StartPos.y. With Smooth 20, one frame at 60 fps closes a third of
                // the gap.
                var tmp = Mathf.Clamp(Mathf.Lerp(curPos.y, curPos.y < StartPos.y
                    ? StartPos.y - (MinHeight + averageSpectrumData[i] * (MaxHeight - MinHeight))
                    : StartPos.y + MinHeight + averageSpectrumData[i] * (MaxHeight - MinHeight), Smooth * Time.deltaTime),
                    StartPos.y - MaxHeight, StartPos.y + MaxHeight);
                PointObjects[i].transform.localPosition = new Vector3(PointObjects[i].transform.localPosition.x, tmp, PointObjects[i].transform.localPosition.z);
            }
            // The tail is rebuilt from the last point's x at HeadBeginPoint's y and z, so it stays
            // level with the head while the points bounce.
            var tmp2 = new Vector3(PointObjects[pointCount - 1].transform.localPosition.x - PointSpace / 2, HeadBeginPoint.transform.localPosition.y, HeadBeginPoint.transform.localPosition.z);
            TailBeginPoint.transform.localPosition = tmp2;
            TailEndPoint.transform.localPosition = TailBeginPoint.transform.localPosition - _tailEndPosLength;
        }

        /// <summary>
        /// 更新示例对象离开点位置
        /// </summary>
        private void UpdateLeavePointPos(int pointCount)
        {
            // Each node eases toward the snapshot of the node before it, and then that snapshot is
            // refreshed to its node's current position. So every node chases where its predecessor
            // stood one frame earlier. HeadBeginPoint does not move here, so the chain collapses
            // toward it, and the state lasts until EnterWay.
            HeadEndPoint.transform.position = Vector3.Lerp(HeadEndPoint.transform.position, _headBeginPosCopy, Time.deltaTime * LeaveSmooth);
            _headBeginPosCopy = HeadBeginPoint.transform.position;

            for (var i = 0; i < pointCount; i++)
            {
                if (i == 0)
                {
                    PointObjects[i].transform.position = Vector3.Lerp(PointObjects[i].transform.position, _headEndPosCopy, Time.deltaTime * LeaveSmooth);
                    _headEndPosCopy = HeadEndPoint.transform.position;
                }
                else
                {
                    // _pointPosCopy[i - 1] is read before it is overwritten on the next line; in
                    // the other order, point i would chase its predecessor's current position.
                    PointObjects[i].transform.position = Vector3.Lerp(PointObjects[i].transform.position, _pointPosCopy[i - 1], Time.deltaTime * LeaveSmooth);
                    _pointPosCopy[i - 1] = PointObjects[i - 1].transform.position;
                }
            }
            // After the loop the last point's snapshot still holds last frame's value;
            // TailBeginPoint chases it before it is refreshed.
            TailBeginPoint.transform.position = Vector3.Lerp(TailBeginPoint.transform.position, _pointPosCopy[pointCount - 1], Time.deltaTime * LeaveSmooth);
            _pointPosCopy[pointCount - 1] = PointObjects[pointCount - 1].transform.position;
            TailEndPoint.transform.position = Vector3.Lerp(TailEndPoint.transform.position, _tailBeginPosCopy, Time.deltaTime * LeaveSmooth);
            _tailBeginPosCopy = TailBeginPoint.transform.position;
        }

        /// <summary>
        /// 更新点对象进入的位置
        /// </summary>
        private void UpdateEnterPointPos(int pointCount,float[] averageSpectrumData)
        {           
            // On the frame Enter finishes, the state switches and one Normal step runs straight
            // away, so the spectrum takes over without a gap frame.
            if(InitPointPosEx())
            {
                _lineVisualizerState = LineVisualizerState.Normal;
                UpdateNormalPointPos(pointCount, averageSpectrumData);
            } 
        }
        /// <summary>
        /// 更新对象点位置
        /// </summary>
        private void UpdatePointPos()
        {
            var pointCount = PointObjects.Length;
            // Works with 1 to 64 points: above 64 the averages are null, and at 0 the grouping
            // divides by zero. The spectrum is read in every state, though Leave does not use it.
            var spectrumData = new float[64];
            float[] averageSpectrumData;
            _audio.GetSpectrumData(spectrumData, 0, FFTWindow.Rectangular);
            //20hz - equalsized - 8 channel - 64
            GetAvgSpectrumData(spectrumData, pointCount, out averageSpectrumData);
            switch (_lineVisualizerState)
            {
                case LineVisualizerState.Normal:
                    UpdateNormalPointPos(pointCount,averageSpectrumData);
                    break;
                case LineVisualizerState.Leave:
                    UpdateLeavePointPos(pointCount);
                    break;
                case LineVisualizerState.Enter:
                    UpdateEnterPointPos(pointCount,averageSpectrumData);
                    break;
            }
           
        }

        /// <summary>
        /// 获取平均频谱数据
        /// </summary>
        /// <param name="spectrumData">频谱数据</param>
        /// <param name="count">返回的数组个数</param>
        /// <param name="avgSpectrumData">返回的平均频谱数据</param>
        private void GetAvgSpectrumData(float[] spectrumData, int count, out float[] avgSpectrumData)
        {
            avgSpectrumData = null;
            var length = spectrumData.Length;

            if (count > length)
                return;

            // Integer division, so 64 samples and 5 points give groups of 12.
            var segment = Mathf.FloorToInt(length / count);
            avgSpectrumData = new float[count];
            var sum = 0f;
            var tmpCount = 0;
            var index = 0;
            for (var i = 0; i < length; ++i)
            {
                sum += spectrumData[i];
                ++tmpCount;
                // A group closes when it holds segment samples or at the last sample, and index <
                // count stops extra groups. With 5 points, groups end at samples 11, 23, 35, 47
                // and 59, and samples 60 to 63 are dropped.
                if ((tmpCount >= segment || i == length - 1) && index < count)
                {
                    avgSpectrumData[index++] = sum / tmpCount;
                    sum = 0f;
                    tmpCount = 0;
                }
            }
        }

        /// <summary>
        /// Needs SetClip to have run, since _audio is only set there.
        /// </summary>
        public bool IsPlaying()
        {
            return _audio.isPlaying;
        }

    }
}
