/// <summary>
/// Two themes: Light, which is 0 and the default value, and Dark, which is 1.
/// </summary>
public enum ColorTheme {
    Light,
    Dark
}
