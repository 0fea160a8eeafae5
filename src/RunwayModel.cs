/*
 * Holds the ordered list of runway pieces and two cursors into it, _maxIndex for the furthest
 * piece handed out and _currentIndex for the piece in use. GetInitRunway runs first: it returns up
 * to three pieces and sets the cursors. GetNextRunway then advances both cursors, and Refresh
 * empties the list and resets them.
 */
using UnityEngine;
using System.Collections.Generic;
using TorvoNo.MVC;

public class RunwayModel : Model {
    public RunwayModel()
    {

    }

    public List<RunwayData> RunwayList
    {
        get
        {
            return _runwayList;
        }
        set
        {
            _runwayList = value;
        }
    }
    int _maxIndex;
    int _currentIndex;
    List<RunwayData> _runwayList = new List<RunwayData>();

    public void AddRunwayData(RunwayData data)
    {
        _runwayList.Add(data);
    }

    /// <summary>
    /// Both cursors advance before the bounds check and stay moved when false is returned; with
    /// three pieces after init, this makes _maxIndex 3 and returns false.
    /// </summary>
    public bool GetNextRunway(out RunwayData data)
    {
        _maxIndex ++;
        _currentIndex ++;
        if (_maxIndex>= _runwayList.Count)
        {
            data = null;
            return false;
        }
        data = _runwayList[_maxIndex];
        return true;
    }

    public bool GetCurrentRunway(out RunwayData data)
    {
        if (_currentIndex > _runwayList.Count - 1)
        {
            data = null;
            return false;
        }

        Debug.Log("current runway:" + _currentIndex);
        data = _runwayList[_currentIndex];
        return true;
    }

    public bool IsLastRunway()
    {
        Debug.LogFormat("IsLastRunway cur:{0} count:{1}", _currentIndex, _runwayList.Count - 1);
        return _currentIndex >= (_runwayList.Count - 1);
    }

    public bool GetInitRunway(ref RunwayData[] runwayDatas)
    {
        if (_runwayList.Count <= 0)
        {
            runwayDatas = null;
            return false;
        }
        int count = _runwayList.Count;
        int initCount = count > 3 ? 3 : count;
        runwayDatas = new RunwayData[initCount];
        for (int i = 0; i < initCount; i ++)
        {
            if (i >= count) break;
            runwayDatas[i] = _runwayList[i];
        }
        _maxIndex = (initCount - 1)  <= 0 ? 0 : (initCount - 1);
        // With one piece both cursors are 0; with three pieces _maxIndex is 2 and _currentIndex is
        // 1.
        _currentIndex = (initCount - 1) <= 0 ? 0 : 1;
        return true;
    }

    public void Refresh()
    {
        _runwayList.Clear();
        _maxIndex = 0;
        _currentIndex = 0;
    }
}
