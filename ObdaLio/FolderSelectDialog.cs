/*
 * Folder picker built on a WinForms OpenFileDialog. From Windows Vista (OS major version 6)
 * onward, a Reflector reaches non-public System.Windows.Forms members. It creates the dialog's
 * internal Vista dialog, adds the FOS_PICKFOLDERS option and shows it, so the common file dialog
 * picks folders. Older systems use a FolderBrowserDialog instead and copy its path into the
 * OpenFileDialog. Either way, the result is read through FileName and FileNames.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ObdaLio
{
    public class FolderSelectDialog
    {
        public FolderSelectDialog()
        {
            _ofd = new System.Windows.Forms.OpenFileDialog();
            _ofd.Filter = ObdaLio.Properties.Resources.Folders + "|\n";
            _ofd.AddExtension = false;
            // Turned off so that a chosen folder path, which names no file, is accepted.
            _ofd.CheckFileExists = false;
            _ofd.DereferenceLinks = true;
        }

        public string InitialDirectory
        {
            get { return _ofd.InitialDirectory; }
            // Null or empty falls back to the process's current directory.
            set { _ofd.InitialDirectory = string.IsNullOrEmpty(value) ? Environment.CurrentDirectory : value; }
        }

        public string Title
        {
            get { return _ofd.Title; }
            // Null falls back to the localized SelectFolder text.
            set { _ofd.Title = value ?? ObdaLio.Properties.Resources.SelectFolder; }
        }

        public bool Multiselect
        {
            get { return _ofd.Multiselect; }
            set { _ofd.Multiselect = value; }
        } 

        public bool CheckPathExists
        {
            get { return _ofd.CheckPathExists; }
            set { _ofd.CheckPathExists = value; }
        }

        public String FileName
        {
            get { return _ofd.FileName; }
        }

        public IEnumerable<String> FileNames
        {
            get { return _ofd.FileNames; }
        }

        public bool ShowDialog()
        {
            return ShowDialog(IntPtr.Zero);
        }

        public bool ShowDialog(IntPtr hWndOwner)
        {
            bool ok = false;

            if (Environment.OSVersion.Version.Major >= 6)
            {
                var r = new Reflector("System.Windows.Forms");

                uint cookie = 0;
                Type typeIFileDialog = r.GetType("FileDialogNative.IFileDialog");
                // The internal Vista dialog is created and initialised from this OpenFileDialog's
                // settings before its options are changed.
                object dialog = r.Call(_ofd, "CreateVistaDialog");
                r.Call(_ofd, "OnBeforeVistaDialog", dialog);

                // The dialog's existing option flags are read first and FOS_PICKFOLDERS is OR'd
                // in, so no other option is lost.
                uint options = (uint)r.CallAs(typeof(FileDialog), _ofd, "GetOptions");
                options |= (uint)r.GetEnum("FileDialogNative.FOS", "FOS_PICKFOLDERS");
                r.CallAs(typeIFileDialog, dialog, "SetOptions", options);
                
                // This events object is bound to _ofd and is advised to the dialog, so the
                // dialog's notifications reach the OpenFileDialog.
                object pfde = r.New("FileDialog.VistaDialogEvents", _ofd);

                object[] parameters = new object[] { pfde, cookie };
                r.CallAs2(typeIFileDialog, dialog, "Advise", parameters);
                
                // Advise returns its cookie through the second argument, so it is read back from
                // the array after the call.
                cookie = (uint)parameters[1];
                try
                {
                    int result = (int)r.CallAs(typeIFileDialog, dialog, "Show", hWndOwner);
                    // Show returns an HRESULT; only 0 (S_OK) counts as a folder chosen, and
                    // cancelling gives a nonzero code.
                    ok = 0 == result;
                }
                finally
                {
                    // Runs even if Show throws. KeepAlive keeps the events object reachable until
                    // after Unadvise.
                    r.CallAs(typeIFileDialog, dialog, "Unadvise", cookie);
                    GC.KeepAlive(pfde);
                }
            }
            else
            {
                var fbd = new FolderBrowserDialog();
                fbd.Description = Title;
                fbd.SelectedPath = InitialDirectory;
                fbd.ShowNewFolderButton = false;

                // A zero handle, as passed by the parameterless overload, wraps into an owner with
                // no window.
                if (fbd.ShowDialog(new WindowWrapper(hWndOwner)) != System.Windows.Forms.DialogResult.OK)
                    return false;

                // Copied into the OpenFileDialog so FileName returns the chosen path on both
                // branches.
                _ofd.FileName = fbd.SelectedPath;
                ok = true;
            }
            return ok;
        }

        private System.Windows.Forms.OpenFileDialog _ofd = null;
    }

    /// <summary>
    /// Exposes a raw window handle as an IWin32Window, which WinForms dialogs accept as their
    /// owner.
    /// </summary>
    public class WindowWrapper : System.Windows.Forms.IWin32Window
    {
        private IntPtr _hwnd;

        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
