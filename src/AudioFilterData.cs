/// <summary>
/// Holds one downsampled amplitude value; AudioAnalysis keeps one per 1000 raw samples.
/// </summary>
public class AudioFilterData
{
    private float _value;

    public float Value
    {
        get { return _value; }
        set { _value = value; }
    }
}
