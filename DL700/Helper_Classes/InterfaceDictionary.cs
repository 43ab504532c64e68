/*
 * Small shared contracts: text and image previews for drag operations, log line formatting with
 * file naming, logins whose password can be cleared, keyed object storage for serialization, and a
 * window and message service.
 */
using System;
using System.Windows;
using System.Windows.Media;

using LORRIRIA.Reports;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Helper_Classes
{
     public interface IAcceptDragPreviews
     {
        String PreviewText { get; }
     }

    public interface IDragPreviewImage
    {
        ImageSource PreviewImage { get; }
        String PreviewName { get; }
    }

    public interface ILogDataFormatter
    {
        string FileNamePrefix { get; }
        string FileExtension { get; }
        string Header { get; }
        string FormatLine(String timestamp, String username, String message);
    }

    public interface ILogin
    {
        /// <summary>
        /// Retrieves the password from the login. The password could be null if the login
        /// has been cleared as a security measure.
        /// </summary>
        /// <returns></returns>
        String GetPassword();

        void ClearPassword();
    }

    /// <summary>
    /// StoreObject returns a long key, and each Fetch method takes such a key and returns a view
    /// state, report, child collection or dataset.
    /// </summary>
    public interface ISerializerDestination
    {
        long StoreObject(object o);
        ViewStateBase FetchDSVS(long key);
        MTReport FetchReport(long key);
        DataViewChildrenCollection FetchChildrenCollection(long key);
        VelleNix.Dataset FetchDataset(long key);
    }

    public interface IViewService
    {
        Nullable<bool> ShowDialog(Window dialog);

        void Show(Window dialog, EventHandler closeHandler);
        MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton button);

        /// <summary>
        /// When the caller omits dialogResult, it is true.
        /// </summary>
        void Close(bool dialogResult=true);
    }
}
