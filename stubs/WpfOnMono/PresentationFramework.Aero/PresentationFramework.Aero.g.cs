// Stand-in for WPF's PresentationFramework.Aero under Mono, which has no WPF: the types and members that this program's assemblies
// reference, with the signatures of .NET Framework 4.8 and empty bodies; written by tools/WpfOnMono from the built
// assemblies' references. Only the test runs under Mono load it; on Windows the real WPF in the GAC is loaded.
#pragma warning disable
namespace Microsoft.Windows.Themes
{
    public class SystemDropShadowChrome : global::System.Windows.Controls.Decorator
    {
        public SystemDropShadowChrome() { }
    }
}
