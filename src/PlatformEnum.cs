/// <summary>
/// Platform choices; GameScene gives the canvas's Setplatom ANDROID.
/// </summary>
public enum PlatformEnum
{
    ANDROID,
    ANDROID_XIAOMI,
}
