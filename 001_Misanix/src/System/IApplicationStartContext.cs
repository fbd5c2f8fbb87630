namespace System
{
    /// <summary>
    /// Marks the application's start-up object, the target of SetMvcControllerFilter and RegisterSystemRightType.
    /// </summary>
    public interface IApplicationStartContext
    {
    }
}
