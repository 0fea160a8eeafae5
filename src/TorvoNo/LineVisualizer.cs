/*
 * Draws a zigzag line of mesh segments whose points bounce to the music. Start lays the points out
 * once from StartPos, creates every segment through DrawMeshLine, and starts the looping track.
 * While that track plays, each frame UpdatePointPos reads 64 spectrum samples and averages them
 * into one value per point. It then eases each point's height, and UpdateVisualizer reshapes the
 * same line objects to the new positions. The line fields are created on the first draw and reused
 * afterwards, so InitVisualizer must run before the per-frame updates.
 */
using static TorvoNo.Resdef.Audio;
using UnityEngine;

namespace TorvoNo
{
    /// <summary>
    /// 单行音乐动画
    /// </summary>
    public class LineVisualizer : MonoBehaviour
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

        public Vector3 StartPos;                                                                //顶部最左端的初始位置
        public float PointSpace = 0.4f;                                                         //点对象之间的间距
        public float Radius = 0.1f;                                                             //圆半径
        public float MinHeight = 0.2f;                                                          //移动的最低高度
        public float MaxHeight = 2.6f;                                                          //移动的最高高度
        public float Smooth = 2f;                                                               //移动平滑系数

        private void Start()
        {
            // Segments between neighbouring points go into this array in order; the head and tail
            // segments have their own fields.
            _lines = new GameObject[PointObjects.Length];
            InitVisualizer();
            _audio = AudioManager.PlayMusic(ClipType.Alone, true);
        }

        private void Update()
        {
            // Points move and lines redraw only while the source plays, so a missing or stopped
            // source freezes the shape where it is.
            if (_audio != null && _audio.isPlaying)
            {
                UpdatePointPos();
                UpdateVisualizer();
            }
        }
        /// <summary>
        /// 初始化可视化图
        /// </summary>
        private void InitVisualizer()
        {
            var pointCount = PointObjects.Length;
            // With no points nothing is created, so the later redraws have no line objects to
            // update either.
            if (pointCount <= 0)
                return;

            var index = 0;
            HeadBeginPoint.transform.localPosition = StartPos;
            HeadEndPoint.transform.localPosition = HeadBeginPoint.transform.localPosition - new Vector3(PointSpace, 0, 0);

            var preItem = HeadBeginPoint.transform.position;
            var lastItem = HeadEndPoint.transform.position;
            DrawVisualizer(ref _headBeginLine, preItem, lastItem, Material, Radius);
            preItem = lastItem;
            for (var i = 0; i < pointCount; i++)
            {
                // x is measured from HeadEndPoint, not from the previous point. With PointSpace
                // 0.4 the offsets subtracted are 0.2, 0.8, 1.2, 1.6, so the first gap is 0.6 and
                // later gaps are 0.4. y alternates PointSpace below (i = 0) and above (i = 1)
                // HeadEndPoint's height, giving the zigzag.
                var tempPos = new Vector3(preItem.x - (i == 0 ? (i + 1) * PointSpace / 2 : (i + 1) * PointSpace), preItem.y + PointSpace * ((i + 1) % 2 == 0 ? 1 : -1), preItem.z);
                PointObjects[i].transform.position = tempPos;

                // The first point links to HeadEndPoint through its own segment; each later point
                // links back to the previous point through the next _lines slot.
                if (i == 0)
                {
                    DrawVisualizer(ref _headEndLine, preItem, PointObjects[i].transform.position, Material, Radius);
                }
                else if (i > 0)
                {
                    DrawVisualizer(ref _lines[index++], PointObjects[i - 1].transform.position, PointObjects[i].transform.position, Material, Radius);                    
                }
            }
            // The tail starts half a PointSpace past the last point, level with HeadEndPoint, then
            // runs a fixed 4.2 units further along x.
            var tmp = new Vector3(PointObjects[pointCount - 1].transform.position.x - PointSpace / 2, preItem.y, preItem.z);
            DrawVisualizer(ref _tailBeginLine, PointObjects[pointCount - 1].transform.position, tmp, Material, Radius);
            DrawVisualizer(ref _tailEndLine, tmp, tmp - new Vector3(4.2f, 0, 0), Material, Radius);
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
            // This redraw reads local positions, but it visits the segments in the same order as
            // InitVisualizer, so each call updates the objects created at start.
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
            var tmp = new Vector3(PointObjects[pointCount - 1].transform.localPosition.x - PointSpace / 2, preItem.y, preItem.z);
            DrawVisualizer(ref _tailBeginLine, PointObjects[pointCount - 1].transform.localPosition, tmp, Material, Radius);
            DrawVisualizer(ref _tailEndLine, tmp, tmp - new Vector3(4.2f, 0, 0), Material, Radius);
        }

        /// <summary>
        /// The first call for an empty slot creates a line under MeshLines and stores it through
        /// the ref; later calls only move its vertices. Without MeshLines the slot stays null, and
        /// creation is tried again on the next call.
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
        /// 更新对象点位置
        /// </summary>
        private void UpdatePointPos()
        {
            var pointCount = PointObjects.Length;
            // Works with 1 to 64 points: above 64 GetAvgSpectrumData returns null, and at 0 its
            // grouping divides by zero.
            var spectrumData = new float[64];
            float[] averageSpectrumData;
            // Fills all 64 slots with magnitudes from channel 0 using a rectangular window.
            _audio.GetSpectrumData(spectrumData, 0, FFTWindow.Rectangular);
            //20hz - equalsized - 8 channel - 64
            GetAvgSpectrumData(spectrumData, pointCount, out averageSpectrumData);
            for (var i = 0; i < pointCount; i++)
            {
                var curPos = PointObjects[i].transform.localPosition;
                // A point already below StartPos.y is pushed further down, otherwise up, by
                // MinHeight plus its share s of the MaxHeight - MinHeight range, eased by Smooth *
                // deltaTime. Example: s = 0.5 gives 0.2 + 0.5 * 2.4 = 1.4 from StartPos.y, and
                // Smooth 2 at 60 fps covers about 3% of the gap per frame. The result is clamped
                // to the absolute range MinHeight to MaxHeight, not to a range around StartPos.
                var tmp = Mathf.Clamp(Mathf.Lerp(curPos.y, curPos.y < StartPos.y
                    ? StartPos.y - (MinHeight + averageSpectrumData[i] * (MaxHeight - MinHeight))
                    : StartPos.y + MinHeight + averageSpectrumData[i] * (MaxHeight - MinHeight), Smooth * Time.deltaTime),
                    MinHeight, MaxHeight);
                PointObjects[i].transform.localPosition = new Vector3(PointObjects[i].transform.localPosition.x, tmp, PointObjects[i].transform.localPosition.z);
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

            // Integer division, so 64 samples and 10 points give groups of 6.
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
                // count stops extra groups. With 10 points, groups end at samples 5, 11, ..., 59
                // and samples 60 to 63 are dropped. With 64 points each sample is its own value.
                if ((tmpCount >= segment || i == length - 1) && index < count)
                {
                    avgSpectrumData[index++] = sum / tmpCount;
                    sum = 0f;
                    tmpCount = 0;
                }
            }
        }
    }
}
