/// <summary>
/// Five block colors, Green to Purple, valued 0 through 4 in declaration order.
/// </summary>
public enum BlockColor {
    Green,
    Blue,
    Orange,
    Red,
    Purple
}
