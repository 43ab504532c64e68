/*
 * Builds a plain-text diagnostics report for the running process. It starts with a timestamp
 * header and an environment block, then gives version details of the executing assembly, two
 * library assemblies and the CP2102_USB and CP2110 communication classes. GetDiagnosticsString is
 * the only public entry point: it resolves each assembly, reads its version resource through
 * GetFileVersionInfo and formats that with GetFileVersionString. Everything goes into one
 * StringBuilder, and a failure part-way ends collection but keeps what was already written.
 */
using System;
using System.Text;
using System.Reflection;
using System.Diagnostics;

namespace LORRIRIA
{
    public static class LORRIRIADiagnostics
    {
        public static string GetDiagnosticsString()
        {
            // The builder is created outside the try block so that the text gathered before an
            // exception is still returned by the final ToString.
            StringBuilder sb = new StringBuilder();
            try
            {
                // DateTime.Now is read twice, once for the date and once for the time, so the two
                // parts come from separate clock readings.
                sb.AppendLine( "Diagnostic Information " + DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() );

                #region Add Environment info
                sb.AppendLine( "** Environment **" );
                sb.AppendLine( ".Net Framework Version: " + System.Environment.Version );
                sb.AppendLine( "OS Version: " + System.Environment.OSVersion );
                sb.AppendLine( "Processor Count: " + System.Environment.ProcessorCount );
                // WorkingSet is the physical memory mapped to the process, in bytes.
                sb.AppendLine( "Working Set: " + System.Environment.WorkingSet );
                sb.AppendLine( "Culture: " + System.Globalization.CultureInfo.CurrentCulture );
                sb.AppendLine( "UI Culture: " + System.Globalization.CultureInfo.CurrentUICulture );
                sb.AppendLine( "Installed UI Culture: " + System.Globalization.CultureInfo.InstalledUICulture );
                sb.AppendLine( "**********" );
                #endregion

                #region Add Version Info of Key Assemblies
                // Each library assembly is reached by constructing an instance of a type it
                // defines and asking that object's type for its Assembly; those constructors
                // therefore run here, and if one throws, the empty catch ends the report.
                Assembly libDeviceAystems = new VelleNix.AssemblyReferenceDummy().GetType().Assembly;
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                Assembly libDynamicDataDisplay = new Microsoft.Research.DynamicDataDisplay.DataRect().GetType().Assembly;

                // These three lines print the assembly version taken from the assembly name, which
                // can differ from the file version printed in the blocks below.
                sb.AppendLine( "Executing Assembly: " + executingAssembly.GetName().Version );
                sb.AppendLine( "libDeviceSystems Version: " + libDeviceAystems.GetName().Version );
                sb.AppendLine( "libDynamicDataDisplay Version: " + libDynamicDataDisplay.GetName().Version );
                // Each of the next three lines appends the multi-line block from
                // GetFileVersionString for the file at the assembly's Location, in order:
                // executing assembly, device-systems assembly, DynamicDataDisplay assembly.
                sb.AppendLine( "libDeviceEnums Assembly: " + GetFileVersionString( GetFileVersionInfo( executingAssembly.Location ) ) );
                sb.AppendLine( "libDeviceAystems Assembly: " + GetFileVersionString( GetFileVersionInfo( libDeviceAystems.Location ) ) );
                sb.AppendLine( "libDynamicDataDisplayAssembly: " + GetFileVersionString( GetFileVersionInfo( libDynamicDataDisplay.Location ) ) );
                sb.AppendLine( "CP2102 Driver Version: " + VelleNix.Communications.CP2102_USB.DriverVersionString );
                sb.AppendLine( "CP2102 DLL Version: " + VelleNix.Communications.CP2102_USB.DLLVersionString );
                sb.AppendLine( "CP2110 Driver Version: " + VelleNix.Communications.CP2110.DriverVersionString );
                sb.AppendLine( "CP2110 DLL Version: " + VelleNix.Communications.CP2110.DLLVersionString );
                #endregion

                sb.AppendLine( "**********" );
            }
            catch { }

            return sb.ToString();
        }

        private static FileVersionInfo GetFileVersionInfo( string fileName )
        {
            return FileVersionInfo.GetVersionInfo( fileName );
        }

        private static string GetFileVersionString( FileVersionInfo vers )
        {
            // The builder starts with room for 128 characters and grows if the block is longer.
            // Each field goes on its own line as a label followed by its value, and the boolean
            // flags are written with bool.ToString, so they read True or False.
            StringBuilder sb = new StringBuilder( 128 );
            sb.Append( "InternalName: " );
            sb.AppendLine( vers.InternalName );
            sb.Append( "OriginalFileName: " );
            sb.AppendLine( vers.OriginalFilename );
            sb.Append( "FileVersion: " );
            sb.AppendLine( vers.FileVersion );
            sb.Append( "FileDescription: " );
            sb.AppendLine( vers.FileDescription );
            sb.Append( "ProductName: " );
            sb.AppendLine( vers.ProductName );
            sb.Append( "ProductVersion: " );
            sb.AppendLine( vers.ProductVersion );
            sb.Append( "IsDebug: " );
            sb.AppendLine( vers.IsDebug.ToString() );
            sb.Append( "IsPatched: " );
            sb.AppendLine( vers.IsPatched.ToString() );
            sb.Append( "IsPreRelease: " );
            sb.AppendLine( vers.IsPreRelease.ToString() );
            sb.Append( "IsPrivateBuild: " );
            sb.AppendLine( vers.IsPrivateBuild.ToString() );
            sb.Append( "IsSpecialBuild: " );
            sb.AppendLine( vers.IsSpecialBuild.ToString() );
            sb.Append( "Language: " );
            sb.AppendLine( vers.Language );

            return sb.ToString();
        }
    }
}
