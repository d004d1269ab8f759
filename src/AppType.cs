/// <summary>
/// Two app build variants used by the AppMetrica demo code.
/// </summary>
public enum AppType
{
    GooglePlay_iOsFree,
    Amazon_iOsFull
}
