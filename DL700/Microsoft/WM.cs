namespace Microsoft
{
    /// <summary>The Windows messages a HandlerWrapper.MessageHandler intercepts.</summary>
    internal enum WM
    {
    }
}
