/*
 * Turns an AudioClip into runway segments with tap markers held by a RunwayModel. StartAnalysis
 * copies the clip's samples on the calling thread, then a worker thread runs HandleData.
 * HandleData keeps every 1000th sample and picks amplitude peaks at random intervals as single
 * taps. It then marks short runs of similar-amplitude taps as series, lays the taps out as
 * distances along runway segments, and reworks segments and taps in several passes. Each pass
 * reads and edits the lists _datas, _tappingData and Runway.RunwayList left by the one before, so
 * the call order in HandleData matters. AnalysisCompleteEvent is raised on the worker thread once
 * every pass has run.
 */
namespace TorvoNo
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;
    using UnityEngine;
    using Random = System.Random;

    /// <summary>
    /// Set the properties before StartAnalysis; the worker thread reads the same fields while it
    /// runs.
    /// </summary>
    public class AudioAnalysis
    {
        public delegate void AnalysisCompleteDelegate();

        /// <summary>
        /// The most recently started worker; OnDestroy is the one place that reads it.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Interleaved sample floats for all channels, sized samples × channels by LoadClip.
        /// </summary>
        private float[] _samples;
        /// <summary>
        /// Clip length in seconds; it converts entry counts to times and ends the GenerateRunWay
        /// loop.
        /// </summary>
        private float _totalTimes;
        /// <summary>
        /// How far before its first tap a segment starts, for every segment except the first real
        /// one.
        /// </summary>
        private float _wayBeginPointOffset = Utildef.WayBeginPointXOffset;
        /// <summary>
        /// Lower bound, in seconds, of the random peak window, and also the smallest gap allowed
        /// between two accepted single taps. It is used in tenths, so 1.2 becomes 12.
        /// </summary>
        private float _minTimeSpan = 1.2f;
        /// <summary>
        /// Exclusive upper bound in tenths: with 1.2 and 1.9, Random.Next(12, 19) gives windows of
        /// 1.2 to 1.8 s.
        /// </summary>
        private float _maxTimeSpan = 1.9f;
        /// <summary>
        /// After a series opens with two taps, up to this many more may join; the default 3 allows
        /// at most 5 taps.
        /// </summary>
        private int _seriesNum = 3;
        /// <summary>
        /// Downsampled amplitudes, one entry per 1000 sample floats, in sample order.
        /// </summary>
        private List<AudioFilterData> _datas = new List<AudioFilterData>();
        /// <summary>
        /// Taps in time order, built by GetTappingSingleData and marked by GetTappingSeriesData.
        /// </summary>
        private List<AudioTappingData> _tappingData = new List<AudioTappingData>();
        /// <summary>
        /// A run of similar taps becomes a series only if its first-to-last time exceeds this many
        /// seconds.
        /// </summary>
        private float _seriesTimeLasting = 1.2f;
        /// <summary>
        /// Length of the lead-in head segment; it starts at -10, so every tap distance is shifted
        /// by 14.
        /// </summary>
        private float _runwayHeadSize = 24;
        
        /// <summary>
        /// Handlers run on the worker thread, not on the thread that called StartAnalysis.
        /// </summary>
        public event AnalysisCompleteDelegate AnalysisCompleteEvent;

        /// <summary>
        /// Clip and Runway must both be set, or LoadClip logs an error and StartAnalysis returns
        /// false.
        /// </summary>
        public AudioClip Clip { get; set; }

        public RunwayModel Runway { get; set; }

        /// <summary>
        /// If (int)(MinTimeSpan*10) ends up greater than (int)(MaxTimeSpan*10), Random.Next throws
        /// inside the worker thread.
        /// </summary>
        public float MinTimeSpan
        {
            get { return _minTimeSpan; }
            set { _minTimeSpan = value; }
        }

        public float MaxTimeSpan
        {
            get { return _maxTimeSpan; }
            set { _maxTimeSpan = value; }
        }

        /// <summary>
        /// Caps how many taps join a series after it opens; see _seriesNum.
        /// </summary>
        public int SeriesNum
        {
            get { return _seriesNum; }
            set { _seriesNum = value; }
        }

        public float WayBeginPointOffset
        {
            get { return _wayBeginPointOffset;}
            set { _wayBeginPointOffset = value; }
        }
        
        /// <summary>
        /// Returns true as soon as the worker starts, not when analysis ends; completion is
        /// signalled only by AnalysisCompleteEvent.
        /// </summary>
        public bool StartAnalysis()
        {
            if (Runway!=null)
            {
                // Refresh runs before the clip check, so it happens even when the method then
                // returns false.
                Runway.Refresh();
            }
            
            if (!LoadClip())
            {
                Debug.Log("Load clip error");
                return false;
            }
            // A new analysis starts from empty lists, so nothing of an earlier clip is mixed in.
            _datas.Clear();
            _tappingData.Clear();
            // The worker reads the lists just cleared, so a new call only makes sense once the
            // previous run has raised its event.
            StartThread();
            return true;
        }

        /// <summary>
        /// Reads the whole clip from frame offset 0 into _samples on the calling thread, before any
        /// worker exists. Returns false if Clip or Runway is null or GetData reports failure.
        /// </summary>
        private bool LoadClip()
        {
            if (null == Clip || Runway == null)
            {
                Debug.LogError("Clip or Runway is null");
                return false;
            }
            // Clip.samples counts frames per channel, so the buffer needs one float per channel
            // per frame.
            _samples = new float[Clip.samples * Clip.channels];
            _totalTimes = Clip.length;
            if (!Clip.GetData(_samples, 0))
            {
                Debug.LogError("clip get data error");
                return false;
            }
            Debug.Log("audioClip.samples:" + Clip.samples + " length:" + Clip + " channels:" + Clip.channels+" times:"+Clip.length);
            return true;
        }

        private void StartThread()
        {
            _thread = new Thread(HandleData);
            _thread.Start();
        }

        /// <summary>
        /// Keeps indices 0, 1000, 2000 and so on, with their sign. A 60 s stereo clip at 44100 Hz
        /// has 5,292,000 floats and yields 5292 entries. Because 1000 is even, every kept stereo
        /// sample comes from the first channel.
        /// </summary>
        private void LoadData()
        {
            for (long i = 0; i < _samples.Length; i++)
            {
                if (i % 1000 == 0)
                {
                    AudioFilterData data = new AudioFilterData();
                    data.Value = _samples[i];
                    _datas.Add(data);
                }
            }
        }

        /// <summary>
        /// Splits the entries into windows of random length and keeps each window's loudest entry
        /// as a single tap, unless it falls too close to the last accepted tap. Each entry stands
        /// for a fixed slice of time: a 60 s clip with 5292 entries gives about 0.0113 s per entry,
        /// so a 1.5 s window closes after about 133 entries.
        /// </summary>
        private void GetTappingSingleData()
        {
            long dataNum = _datas.Count;
            float timeForOneData = _totalTimes / dataNum;
            // The counter is 1-based, so a peak at entry k is timed at k × timeForOneData, the end
            // of its slice.
            long numCount = 1;
            float max = 0;
            long indexMax = 0;

            float time = 0;
            float lastTime = 0;
            foreach (AudioFilterData data in _datas)
            {
                // With >=, ties go to the later entry. A window of all zeros leaves max at 0, and
                // no tap is made from it.
                if (Mathf.Abs(data.Value)>=max)
                {
                    max = Mathf.Abs(data.Value);
                    indexMax = numCount;
                }
                // A new threshold is drawn for every entry, and the window ends when accumulated
                // time first reaches the current draw. Seeding from a fresh Guid hash keeps Random
                // instances made in quick succession from sharing a seed.
                int randomTime = new Random(Guid.NewGuid().GetHashCode()).Next((int)(_minTimeSpan * 10), (int)(_maxTimeSpan*10));
                float timeFloat = (float) randomTime / 10;

                // The entry that closes a window adds no time, so the next window counts from 0.
                if (time < timeFloat)
                {
                    time += timeForOneData;
                }
                else 
                {
                    // Example: the last tap is at 10.0 s and this peak is at 11.1 s with a 1.2 s
                    // minimum; the gap of 1.1 s is too small, so the peak is dropped. Because
                    // lastTime starts at 0, the first tap must come after MinTimeSpan.
                    if (max != 0&& indexMax* timeForOneData - lastTime> _minTimeSpan)
                    {
                        AudioTappingData tappingData = new AudioTappingData();
                        tappingData.TappingTime = indexMax*timeForOneData;
                        tappingData.TappingMode = TappingMode.Single;
                        tappingData.Value = max;
                        // Random.Next's upper bound is exclusive, so single taps get types 0 to 2.
                        tappingData.TappingType = (TappingType)new Random(Guid.NewGuid().GetHashCode()).Next(0, 3);
                        _tappingData.Add(tappingData);
                        lastTime = tappingData.TappingTime;
                    }
                    time = 0;
                    max = 0;
                    indexMax = 0;
                }
                numCount++;
            }
        }
        
        /// <summary>
        /// Scans taps in order and groups neighbours whose amplitudes differ by at most 0.1. It
        /// marks a group as series when the group spans more than _seriesTimeLasting. Only the
        /// group's first tap stays enabled as the head; the others are disabled followers.
        /// </summary>
        private void GetTappingSeriesData()
        {
            int index = 0;
            int seriesNum = 0;
            AudioTappingData lastData = null;
            bool isSeries = false;
            long tappingDataCount = _tappingData.Count;
            List<AudioTappingData> list = new List<AudioTappingData>();
            foreach (AudioTappingData data in _tappingData)
            {
                // The first 10 taps only advance lastData; they are never compared and never start
                // a series.
                if (lastData == null)
                {
                    lastData = data;
                    index++;
                    continue;
                }
                if (index < 10)
                {
                    lastData = data;
                    index++;
                    continue;
                }
                

                float distance = Mathf.Abs(data.Value - lastData.Value);
                if (Mathf.Abs(distance) <= 0.100f)
                {
                    if (isSeries)
                    {
                        // A series grows from seriesNum 1 to 4, adding a tap each step, so it
                        // holds at most 5 taps with the default cap.
                        if (seriesNum <= _seriesNum)
                        {
                            seriesNum++;
                            list.Add(data);
                        }
                        else
                        {
                            // A capped run stops growing but keeps its list. Marking happens only
                            // when a dissimilar tap arrives, and a further similar pair before
                            // that clears the list and starts over.
                            isSeries = false;
                            seriesNum = 0;
                        }
                    }
                    else
                    {
                        // No series may start near the end: with 50 taps, the index must be at
                        // most 40.
                        if (index<= tappingDataCount - 10)
                        {
                            list.Clear();
                            list.Add(lastData);
                            list.Add(data);
                            isSeries = true;
                            seriesNum = 1;
                        }
                    }
                }
                else
                {
                    // A dissimilar tap closes any run; the list is judged here and left as it is.
                    isSeries = false;
                    seriesNum = 0;
                    int count = list.Count;
                    if (count>0)
                    {
                        float time = list[count - 1].TappingTime - list[0].TappingTime;
                        if (time > _seriesTimeLasting)
                        {
                            for (int i = 0; i < count; ++i)
                            {
                                // GenerateRunWay and UpdateSeriesData rely on this pattern of one
                                // enabled head followed by disabled followers.
                                list[i].TappingMode = TappingMode.Series;
                                if (i>0)
                                {
                                    list[i].Enable = false;
                                }
                            }
                        }
                    }
                }
                
                // Every compared tap becomes the reference for the next, whether or not it joined
                // a series.
                lastData = data;
                index++;
            }
        }

        /// <summary>
        /// Writes one line per tap in _tappingData, with index, time, enable, type, mode and value.
        /// The file is recreated on each call, and any exception is logged rather than thrown.
        /// </summary>
        private void DebugFile()
        {
            Debug.Log("begin write file");
            try
            {
                FileStream myFs = new FileStream("d:\\11.txt", System.IO.FileMode.Create);
                StreamWriter mySw = new StreamWriter(myFs);
                int i = 0;
                foreach (AudioTappingData data in _tappingData)
                {
                    string str = "index:" + (i++) + " time:" + data.TappingTime + " enable:" + data.Enable + " type:" +
                                 data.TappingType + " mode:" + data.TappingMode+" value:"+data.Value;
                    mySw.WriteLine(str);
                }
                mySw.Flush();
                mySw.Close();
                myFs.Close();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            Debug.Log("end write file");
        }
        
        /// <summary>
        /// Runs on the worker thread. Each step depends on the lists the one before it built: taps
        /// must exist before series marking, and segments before merging and the later rewrites.
        /// The final-type and final-runway passes come last so that their values are not
        /// overwritten.
        /// </summary>
        private void HandleData()
        {
            LoadData();
            GetTappingSingleData();
            GetTappingSeriesData();
            GenerateRunWay();
            MergeRunway();
            UpdateSeriesData();
            UpdateFinalTappingType();
            UpdateFinalRunway();
            if (AnalysisCompleteEvent != null)
            {
                AnalysisCompleteEvent();
            }
        }

        /// <summary>
        /// Aborts the worker thread if one was started.
        /// </summary>
        private void OnDestroy()
        {
            if (_thread != null)
            {
                _thread.Abort();
            }
        }

        /// <summary>
        /// Cuts the taps into segments covering random spans of time and places each tap at a
        /// distance of 4 units per second after the head. Segments are handed to
        /// Runway.AddRunwayData in order, and each gets its index from a running counter that
        /// starts at 0 with the head.
        /// </summary>
        private void GenerateRunWay()
        {
            //第一个路线不起作用只是得距离

            int index = 0;
            // The lead-in segment holds no taps; it only fixes the offset that every later
            // distance uses.
            RunwayData runwayData = new RunwayData();
            runwayData.index = index++;
            runwayData.RunwayType = RunwayType.Head;
            runwayData.Distance = -10;
            runwayData.Size =_runwayHeadSize;
            
            Runway.AddRunwayData(runwayData);
            // -10 + 24 gives an endPoint of 14.
            float endPoint = runwayData.Distance + _runwayHeadSize;
            float listenEnd = 0;
            
            int tappingDataCount = _tappingData.Count;
            bool isFirst = true;
            int startIndex = 0;

            float fifthListenTime = _totalTimes/ 5;
            Debug.Log("begin update runwaydata");
            while (true)
            {

                RunwayData runwayModel = new RunwayData();
                float runWayListenTime = 0;
                // Spans drawn in the second and fourth fifths of the clip are shorter, 8 to 12 s,
                // than elsewhere, 10 to 24 s. The choice depends on listenEnd, a sum of the drawn
                // spans, not on actual tap times.
                if (listenEnd >= fifthListenTime && listenEnd <= fifthListenTime*2
                    || listenEnd >= fifthListenTime*3 && listenEnd <= fifthListenTime*4)
                {
                    runWayListenTime += new Random(Guid.NewGuid().GetHashCode()).Next(8, 13);
                }
                else
                {
                    runWayListenTime += new Random(Guid.NewGuid().GetHashCode()).Next(10, 25);  
                }
                listenEnd += runWayListenTime;

                bool nextIsEnd = false;
                for (int i = startIndex; i < tappingDataCount; i++)
                {
                    TappingData data = new TappingData();
                    // The window is measured from the segment's first tap at startIndex; a tap
                    // exactly runWayListenTime later still belongs to it.
                    if (_tappingData[i].TappingTime - _tappingData[startIndex].TappingTime <=
                        runWayListenTime)
                    {
                        // Example: a tap at 30 s lands at 30 × 4 + 14 = 134.
                        data.Distance = _tappingData[i].TappingTime * 4 + endPoint;
                        data.TappingMode = _tappingData[i].TappingMode;
                        data.Enable = _tappingData[i].Enable;
                        // Series taps get types 3 to 5. An enabled head gets Size 0, which
                        // UpdateSeriesData later turns into the span of its series.
                        if (_tappingData[i].TappingMode == TappingMode.Series)
                        {
                            if (_tappingData[i].Enable)
                            {
                                data.TappingType = (TappingType) new Random(Guid.NewGuid().GetHashCode())
                                    .Next(3, 6);
                                data.Size = 0;
                            }
                            else
                            {
                                data.TappingType = (TappingType) new Random(Guid.NewGuid().GetHashCode())
                                    .Next(3, 6);
                            }
                        }
                        else
                        {
                            data.TappingType = (TappingType) new Random(Guid.NewGuid().GetHashCode())
                                .Next(0, 3);
                        }
                        nextIsEnd = true;
                        runwayModel.AddTappingData(data);
                    }
                    else if (!_tappingData[i].Enable &&
                             _tappingData[i].TappingMode == TappingMode.Series)
                    {
                        // Disabled series followers are kept even past the window, so a series is
                        // not split across segments; they get types 0 to 2.
                        nextIsEnd = true;
                        data.Distance = _tappingData[i].TappingTime * 4 + endPoint;
                        data.TappingMode = _tappingData[i].TappingMode;
                        data.TappingType = (TappingType) new Random(Guid.NewGuid().GetHashCode())
                            .Next(0, 3);
                        data.Enable = _tappingData[i].Enable;

                        runwayModel.AddTappingData(data);
                    }
                    else
                    {
                        // Remembers the first tap outside the window as the place the next segment
                        // starts.
                        startIndex = i;
                        // The first segment that holds taps is typed Head; later ones get a random
                        // type from 1 to 3.
                        runwayModel.RunwayType = isFirst
                            ? RunwayType.Head
                            : (RunwayType) (new Random(Guid.NewGuid().GetHashCode()).Next(1, 4));
                        if (runwayModel.TappingDatas.Count>0)
                        {
                            if (isFirst)
                            {
                                runwayModel.Distance = endPoint;
                                runwayModel.Size = runwayModel.TappingDatas[runwayModel.TappingDatas.Count - 1]
                                                       .Distance - runwayModel.Distance;
                            }
                            else
                            {
                                // Later segments start _wayBeginPointOffset before their first
                                // tap. The first segment starts right at endPoint, where the head
                                // ends.
                                runwayModel.Distance = runwayModel.TappingDatas[0].Distance - _wayBeginPointOffset;
                                runwayModel.Size = runwayModel.TappingDatas[runwayModel.TappingDatas.Count - 1]
                                                       .Distance - runwayModel.Distance;
                            }
                            runwayModel.index = index++;
                            Runway.AddRunwayData(runwayModel);
                            nextIsEnd = false;
                            isFirst = false;
                        }

                        if (runwayModel.TappingDatas.Count > 1)
                        {
                            int randomNum = new Random(Guid.NewGuid().GetHashCode()).Next(1, 4);
                            // Skips 1 to 3 taps after a multi-tap segment, and those taps are
                            // never placed: if the break came at tap 20 and the draw is 2, taps 20
                            // and 21 are dropped and the next segment starts at 22.
                            startIndex += randomNum;
                        }

                        break;
                    }
                }

                // Set only when the scan ran off the end of the list without a break. The
                // remaining taps become a final segment, and startIndex is set to the count so
                // that later loop passes add nothing.
                if (nextIsEnd)
                {
                    startIndex = tappingDataCount;
                    runwayModel.RunwayType = isFirst
                        ? RunwayType.Head
                        : (RunwayType) (new Random(Guid.NewGuid().GetHashCode()).Next(1, 4));
                    if (runwayModel.TappingDatas.Count> 0)
                    {
                        if (isFirst)
                        {
                            runwayModel.Distance = endPoint;
                            runwayModel.Size = runwayModel.TappingDatas[runwayModel.TappingDatas.Count - 1]
                                                   .Distance - runwayModel.Distance;
                        }
                        else
                        {
                            runwayModel.Distance = runwayModel.TappingDatas[0].Distance - _wayBeginPointOffset;
                            runwayModel.Size = runwayModel.TappingDatas[runwayModel.TappingDatas.Count - 1]
                                                   .Distance - runwayModel.Distance;
                        }
                        runwayModel.index = index++;
                        Runway.AddRunwayData(runwayModel);
                    }
                    isFirst = false;
                    nextIsEnd = false;
                }

                // listenEnd grows by at least 8 s per pass, so the loop ends once the drawn spans
                // cover the clip.
                if (listenEnd >= _totalTimes)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Folds every segment holding exactly one tap into the segment after it, moving the tap to
        /// the front and restarting the start and size from that tap. The head from GenerateRunWay
        /// holds no taps, so it is never merged.
        /// </summary>
        private void MergeRunway()
        {
            int runwayCount = Runway.RunwayList.Count;
            int index = 0;
            while (index < runwayCount)
            {
                if (Runway.RunwayList[index].TappingDatas.Count == 1)
                {
                    if (index < runwayCount - 1)
                    {
                        Runway.RunwayList[index + 1].TappingDatas.Insert(0, Runway.RunwayList[index].TappingDatas[0]);
                        // The moved tap keeps its own Distance; the receiving segment now starts
                        // _wayBeginPointOffset before it.
                        Runway.RunwayList[index + 1].Distance = Runway.RunwayList[index].TappingDatas[0].Distance - _wayBeginPointOffset;
                        Runway.RunwayList[index + 1].Size = Runway.RunwayList[index+1].TappingDatas[Runway.RunwayList[index + 1].TappingDatas.Count - 1]
                                                                .Distance - Runway.RunwayList[index+1].Distance;
                        Runway.RunwayList.RemoveAt(index);
                        // Removing a segment shifts the indices, so the scan restarts from the
                        // first segment.
                        index = 0;
                        runwayCount--;
                    }
                    else
                    {
                        // A single-tap last segment has nowhere to go, so it is removed along with
                        // its tap.
                        Runway.RunwayList.RemoveAt(index);
                        break;
                    }
                }
                else
                {
                    index++;
                }
            }
        }
        
        /// <summary>
        /// Makes the last tap of each non-empty segment a WayEnd, with mode Single in 2 of 3 draws
        /// and Series otherwise.
        /// </summary>
        private void UpdateFinalTappingType()
        {
            int i = 0;
            int count = Runway.RunwayList.Count;
            foreach (RunwayData runwayData in Runway.RunwayList)
            {
                if (runwayData.TappingDatas.Count>0)
                {
                    if (i <= count - 1)
                    {
                        int index = new Random(Guid.NewGuid().GetHashCode()).Next(0, 3);
                        runwayData.TappingDatas[runwayData.TappingDatas.Count - 1].TappingType =
                            TappingType.WayEnd;
                        if (index>0)
                        {
                            runwayData.TappingDatas[runwayData.TappingDatas.Count - 1].TappingMode =
                                TappingMode.Single;
                        }
                        else
                        {
                            runwayData.TappingDatas[runwayData.TappingDatas.Count - 1].TappingMode =
                                TappingMode.Series;
                        }
                    }
                }

                i++;
            }
        }
       
        /// <summary>
        /// Runs after UpdateFinalTappingType, so the taps of the last segment, its WayEnd among
        /// them, become single spheres. With one segment or none, nothing changes.
        /// </summary>
        private void UpdateFinalRunway()
        {
            int count = Runway.RunwayList.Count;
            if (count<=1)
            {
                return;
            }

            // The last segment gets a fixed length of 50, whatever its taps span.
            Runway.RunwayList[count-1].Size = 50;
            foreach (TappingData data in Runway.RunwayList[count-1].TappingDatas)
            {
                data.TappingMode = TappingMode.Single;
                data.TappingType = TappingType.Sphere;
            }
        }
        
        /// <summary>
        /// Four passes over every segment: drop the first tap, turn series heads into spans and
        /// remove their followers, demote heads left without a span, and fold the second and third
        /// taps of long segments into a single span.
        /// </summary>
        private void UpdateSeriesData()
        {
            //首先删除每个头部头部可能会有一个密集型的 没有任何作用先删除掉
            foreach (RunwayData runwayData in Runway.RunwayList)
            {

                if (runwayData.TappingDatas.Count>0)
                {
                    // After MergeRunway, this is the tap moved in from a merged single-tap
                    // segment.
                    runwayData.TappingDatas.RemoveAt(0);
                }
            }

            //正常显示
            foreach (RunwayData runwayData in Runway.RunwayList)
            {
                // The last tap is never changed here, because UpdateFinalTappingType later makes
                // it the WayEnd.
                int tappingCount = runwayData.TappingDatas.Count;
                for (int i = 0; i < tappingCount; i++)
                {
                    if (i == tappingCount - 1)
                    {
                        break;
                    }
                    if (i == tappingCount - 2 &&
                        runwayData.TappingDatas[i].TappingMode == TappingMode.Series &&
                        runwayData.TappingDatas[i].Enable)
                    {
                        if (runwayData.TappingDatas[tappingCount-1].Distance-2 > runwayData.TappingDatas[i].Distance)
                        {
                            // Example: a head at 100 and a last tap at 110 give 108 > 100, so Size
                            // = 110 - 3 - 100 = 7. This replaces any span that followers had given
                            // the head earlier in this pass.
                            runwayData.TappingDatas[i].Size =
                                runwayData.TappingDatas[tappingCount-1].Distance - 3 -
                                runwayData.TappingDatas[i].Distance;
                        }
                        else
                        {
                            runwayData.TappingDatas[i].TappingMode = TappingMode.Single;
                            runwayData.TappingDatas[i].TappingType = TappingType.Sphere;
                            runwayData.TappingDatas[i].Size = 0;
                        }

                        break;
                    }
                    if (i == 0 && runwayData.TappingDatas[i].TappingMode == TappingMode.Series &&
                        runwayData.TappingDatas[i].Enable==false)
                    {
                        // After the first tap was dropped, a leading follower has lost its head,
                        // so it becomes the head.
                        runwayData.TappingDatas[i].Enable = true;
                    }
                    else if (runwayData.TappingDatas[i].TappingMode == TappingMode.Series &&
                            runwayData.TappingDatas[i].Enable == false && i>0)
                    {
                        // Example: a head at 100 and followers at 104 and 108. The head's Size
                        // grows to 4, then to 8, as each follower is removed.
                        runwayData.TappingDatas[i-1].Size = runwayData.TappingDatas[i].Distance - runwayData.TappingDatas[i-1].Distance;
                        runwayData.TappingDatas.RemoveAt(i);
                        // The loop's i++ resumes at 1; the tap at index 0 needs no new check.
                        i = 0;
                        tappingCount--;
                    }
                }
            }
            
            //如果弹簧在最后显示密集型的球 不显示弹簧
            foreach (RunwayData node in Runway.RunwayList)
            {
                int index = 0;
                int len = node.TappingDatas.Count;
                foreach (TappingData data in node.TappingDatas)
                {
                    // Only the last tap of a segment may keep a zero-size enabled series head; any
                    // other becomes a single sphere.
                    if (data.TappingMode == TappingMode.Series && data.Enable==true &&data.Size == 0)
                    {
                        if (index!=len-1)
                        {
                            data.TappingMode = TappingMode.Single;
                            data.TappingType = TappingType.Sphere;
                        }
                    }
                    index++;
                }
            }
            //把连续的弹簧 开始和结尾删除 留一个
            foreach (RunwayData node in Runway.RunwayList)
            {
                int len = node.TappingDatas.Count;
                // Segments with fewer than 5 taps are left as they are.
                if (len<5)
                {
                    continue;
                }
                len = 4;
                // The loop body runs at most twice, each time on index 2, with len going 4 then 3.
                // Example: taps at 20, 24, 28, 32, 36 give the tap at 24 a Series mode with Size 4
                // and remove 28, then Size 8 and remove 32. The loop stops early if index 2 is
                // already a series.
                for (int i = 2; i < len;i=2, len--)
                {
                    if (node.TappingDatas[i].TappingMode == TappingMode.Series)
                    {
                        break;
                    }

                    node.TappingDatas[1].TappingMode = TappingMode.Series;
                    node.TappingDatas[1].Size = node.TappingDatas[i].Distance - node.TappingDatas[1].Distance;
                    node.TappingDatas.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Writes each segment's index, type, distance and size, followed by one line per tap and a
        /// separator. The file is recreated on each call, and exceptions are logged.
        /// </summary>
        private void DebugFile2()
        {
            Debug.Log("begin write file2");
            try
            {
                FileStream myFs = new FileStream("d:\\12.txt", System.IO.FileMode.Create);
                StreamWriter mySw = new StreamWriter(myFs);
                int i = 0;
                foreach (RunwayData data in Runway.RunwayList)
                {
                    string str = "index:" + (i) + " RunwayType:" + data.RunwayType + " Distance:" +
                                 data.Distance + " size:" + data.Size;
                    mySw.WriteLine(str);
                    foreach (TappingData data2 in data.TappingDatas)
                    {
                        str = " TappingMode:" + data2.TappingMode + " TappingType:" + data2.TappingType+ " distance:"
                            + data2.Distance + " size:"+ data2.Size+ " Enable:"+data2.Enable;
                        mySw.WriteLine(str);
                    }

                    mySw.WriteLine("----------------------------");
                }
                mySw.Flush();
                mySw.Close();
                myFs.Close();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
            Debug.Log("end write file2");
        }
        
    }
}
