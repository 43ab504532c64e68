/*
 * Rewrites the assembly and type names read from a serialized stream so that they resolve against
 * the assemblies loaded now. References to "dlls" are redirected to the assembly that holds
 * AssemblyReferenceDummy, and the application's own names are rewritten to its current version.
 * DynamicDataDisplay references are rewritten to the version of that library that is loaded. The
 * rewritten pair is then resolved with Type.GetType, while writing keeps the default names.
 */
using System;
using System.Runtime.Serialization;

namespace VelleNix;

/// <summary>
/// Serialization binder for DL4 devices that updates
/// the Assembly of the device class on deserialization.
/// </summary>
internal sealed class BinderToValidondlyDLL4 : SerializationBinder
{
	/// <summary>
	/// Updates the Assembly of the DL4 devices on deserialization.
	/// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        var dummy = new AssemblyReferenceDummy();
        var currentAssemblyVersion = dummy.GetType().Assembly.GetName();
        var currentAssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
        var currentAssemblyDynDisplay = typeof(Microsoft.Research.DynamicDataDisplay.RenderTo).Assembly.GetName();

        string currentType = currentAssemblyVersion.ToString();
        string currentApp = currentAssemblyName.ToString();
        var typeRegex = new System.Text.RegularExpressions.Regex(@"dlls,");
        if (typeRegex.IsMatch(typeName))
        {
            typeName = typeRegex.Replace(typeName, @"dll4, Version=" + currentAssemblyVersion.Version.ToString());
        }

        // An assembly name that contains "dlls," is replaced by the full display name of the
        // dummy's assembly.
        if (typeRegex.IsMatch(assemblyName))
        {
            assemblyName = currentType;
        }

        typeName = typeName.Replace(@"dll4,", @"dll4");
        assemblyName = assemblyName.Replace(@"dll4,", @"dll4");
        typeName = typeName.Replace(@"DLL4,", @"dll4");
        assemblyName = assemblyName.Replace(@"DLL4,", @"dll4");

        System.Text.RegularExpressions.Regex nameRegex = new System.Text.RegularExpressions.Regex(currentAssemblyName.Name + ", Version=(\\d.){3,4}\\d, Culture=neutral, PublicKeyToken=null");

        if (nameRegex.IsMatch(assemblyName))
        {
            assemblyName = currentApp;
        }

        // The type name can embed assembly names for generic arguments, so each match inside it is
        // replaced by the name and current version.
        typeName = nameRegex.Replace(typeName, currentAssemblyName.Name + @", Version=" + currentAssemblyName.Version.ToString());

        // Same approach for DynamicDataDisplay, keyed to that library's fixed public key token.
        System.Text.RegularExpressions.Regex ddRegex = new System.Text.RegularExpressions.Regex(@"DynamicDataDisplay, Version=(\d.){3,4}\d, Culture=neutral, PublicKeyToken=fc194ab4c3755b27");

        if (ddRegex.IsMatch(assemblyName))
        {
            assemblyName = currentAssemblyDynDisplay.ToString();
        }

        typeName = ddRegex.Replace(typeName, @"DynamicDataDisplay, Version=" + currentAssemblyDynDisplay.Version.ToString());

        // Type.GetType expects "type, assembly" and returns null when the type cannot be found.
        // With a debugger attached, execution stops here so the unresolved name can be inspected.
        Type outputType = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));

        if (outputType == null && System.Diagnostics.Debugger.IsAttached)
        {
            System.Diagnostics.Debugger.Break();
        }

        return outputType;
    }

	/// <summary>
	/// Uses the default Assembly and Type name before serialization.
	/// </summary>
    public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
    {
        base.BindToName(serializedType, out assemblyName, out typeName);
    }
}
