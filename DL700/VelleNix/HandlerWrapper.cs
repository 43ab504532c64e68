namespace VelleNix
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.ComponentModel;

    using Microsoft;

    /// <summary>
    /// Interoperates into Win32 APIs that are not accessible or provided
    /// from the WPF .NET architecture.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    static class HandlerWrapper
    {
        /// <summary>
        /// Our custom callback handler that manages the interop messages.
        /// </summary>
        /// <param name="uMsg">The message to intercept.</param>
        /// <param name="wParam">The first value from the window.</param>
        /// <param name="lParam">The second value from the window.</param>
        /// <param name="handled">If the handler processed the interop call or not.</param>
        /// <returns>The result of processing the message.</returns>
        public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);

        /// <summary>
        /// Windows API exposed by 'shell32.dll' that takes a command line string and
        /// converts it to an array.  This function was provided to resolve a missing
        /// feature in the System.Environment.CommandLine.Split() method.
        /// </summary>
        /// <param name="lpCmdLine">The string to break into an array.</param>
        /// <param name="pNumArgs">The number of arguments translated.</param>
        /// <returns>The command line converted to an array.</returns>
        [DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW", CharSet = CharSet.Unicode)]
        static extern IntPtr _CommandLineToArgvW([MarshalAs(UnmanagedType.LPWStr)] string lpCmdLine, out int pNumArgs);

        /// <summary>
        /// The Windows API to free a local memory spop that was allocated using LocalAlloc.
        /// </summary>
        /// <param name="hMem">A handle to the allocated hmem object.</param>
        /// <returns>An error code if memory was not freed successfully.</returns>
        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        static extern IntPtr _LocalFree(IntPtr hMem);

        /// <summary>
        /// Takes a custom command line and returns an array of values.
        /// </summary>
        /// <param name="command">The command to parse.</param>
        /// <returns>Arguments that are formatted.</returns>
        public static string[] CommandLineToArgvW(string command)
        {
            IntPtr argv = IntPtr.Zero;

            try
            {
                int argc;

                // CommandLineToArgvW returns one block holding both the pointer array and the
                // strings. It is freed once, in finally, after every string has been copied out.
                argv = _CommandLineToArgvW(command, out argc);

                // A zero pointer means the call failed.
                if (argv == IntPtr.Zero)
                {
                    throw new Win32Exception();
                }

                string[] args = new string[argc];

                for (int i = 0; i < argc; ++i)
                {
                    // This reads the i-th pointer; the stride is the pointer size, 4 or 8 bytes
                    // depending on the process.
                    IntPtr ptr = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));

                    // PtrToStringUni copies into a managed string, so args stays valid after the
                    // block is freed.
                    args[i] = Marshal.PtrToStringUni(ptr);
                }

                return args;
            }
            finally
            {
                // Runs whether the copy finished or threw, so the block never outlives this call.
                _LocalFree(argv);
            }
        }
    }
}
