/// <summary>
/// Start-up work of a singleton. UISplashScreen calls Init in hierarchy order and waits for the
/// callback before the next one; Init must also unregister its object from the splash screen.
/// </summary>
public interface IInitCallBack {
    void Init(System.Action callBack);
}
