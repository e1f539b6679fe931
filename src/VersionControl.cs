/// <summary>
/// Holds a global Free or Premium edition switch that starts as Free and can be changed by any
/// code.
/// </summary>
public static class VersionControl
{
    public enum eVersion
    {
        Free,
        Premium
    }

    public static eVersion Version = eVersion.Free;
}
