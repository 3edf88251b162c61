/// <summary>
/// One sky and fog scheme, as "RRGGBBAA" hex strings.
/// </summary>
public class EnvironmentColor {
    public string TopColor;
    public string BottomColor;
    public string TintColor;

    public EnvironmentColor(string top, string bottom, string tint)
    {
        TopColor = top;
        BottomColor = bottom;
        TintColor = tint;
    }
}
