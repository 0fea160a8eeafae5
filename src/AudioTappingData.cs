/// <summary>
/// Carries one tap found in the audio: its time in seconds from the clip start, its peak amplitude
/// in Value, a single-or-series mode, a type, and an Enable flag that AudioAnalysis clears on
/// series followers. A new tap starts enabled at 0.4 s until AudioAnalysis sets its time.
/// </summary>
public class AudioTappingData
{
    private float _tappingTime = 0.4f;
    private TappingType _tappingType;
    private TappingMode _tappingMode;
    private bool _enable = true;
    private float _value;

    public float TappingTime
    {
        get { return _tappingTime; }
        set { _tappingTime = value; }
    }

    public TappingType TappingType
    {
        get { return _tappingType; }
        set { _tappingType = value; }
    }

    public TappingMode TappingMode
    {
        get { return _tappingMode; }
        set { _tappingMode = value; }
    }

    public bool Enable
    {
        get { return _enable; }
        set { _enable = value; }
    }

    public float Value
    {
        get { return _value; }
        set { _value = value; }
    }
}
