/*
 * Describes one runway segment by its type, start Distance, Size and ordered taps, with index
 * giving its place among the segments.
 */
using System.Collections.Generic;

public class RunwayData
{
    public RunwayType RunwayType;
    public List<TappingData> TappingDatas = new List<TappingData>();
    public int index;

    public float Distance;
    public float Size;

    public void AddTappingData(TappingData data)
    {
        TappingDatas.Add(data);
    }
}
