using System;
using Xunit;

// A test of code that loads WPF (PresentationCore/PresentationFramework), opens the Entity Framework model
// or serializes the OS version: Mono has none of these, so there the test is skipped; on Windows it runs.
public sealed class WindowsFactAttribute : FactAttribute
{
    public WindowsFactAttribute()
    {
        if (Type.GetType("Mono.Runtime") != null)
            Skip = "needs WPF, Entity Framework or a serializable OperatingSystem, which Mono lacks: runs on Windows";
    }
}
