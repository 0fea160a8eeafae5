/// <summary>
/// One tap placed on a runway, with a position in Distance, a span in Size, a mode, a type and
/// flags.
/// </summary>
public class TappingData
{
    public TappingType TappingType;
    public TappingMode TappingMode;

    public float Distance;
    public float Size;
    public bool Enable;
    public float Y;
}
