namespace System
{
    /// <summary>
    /// Target of the application-wide "this Public" extensions, reached through Actor.Public.
    /// </summary>
    public class Public
    {
    }
}
