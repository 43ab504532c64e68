using System;
using System.Windows;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// A data object that carries nothing: every query reports no data and no formats, and every
    /// SetData call is discarded. This lets a drag run without any data lookup throwing.
    /// </summary>
    public class DelayedSaveDragDrop : IDataObject
    {
        #region IDataObject Members

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public object GetData(string format, bool autoConvert)
        {
            // Null for every format, so callers must treat the result as absent data.
            return null;
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public object GetData(Type format)
        {
            return null;
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public object GetData(string format)
        {
            return null;
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public bool GetDataPresent(string format, bool autoConvert)
        {
            // False for every format, consistent with GetFormats returning no formats.
            return false;
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        ///  <param name="format"></param>
        /// <returns></returns>
        public bool GetDataPresent(Type format)
        {
            return false;
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public bool GetDataPresent(string format)
        {
            return false;
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public string[] GetFormats(bool autoConvert)
        {
            // An empty array rather than null, so callers can enumerate the result without a null
            // check.
            return new string[0];
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public string[] GetFormats()
        {
            return new string[0];
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public void SetData(string format, object data, bool autoConvert)
        {
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public void SetData(Type format, object data)
        {
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public void SetData(string format, object data)
        {
        }

        /// <summary>
        /// Does not throw an exception; simply so the drag doesn't abort
        /// </summary>
        public void SetData(object data)
        {
        }
        #endregion
    }
}
