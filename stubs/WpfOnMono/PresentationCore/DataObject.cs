// Stand-in for WPF's DataObject and DragEventArgs under Mono (test runs only): a data object keeps its data by format (a type's
// full name), as a drag source makes it and a drop target reads it; a drag's arguments carry it.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows
{
    public partial class DataObject : IDataObject
    {
        private readonly Dictionary<string, object> formats = new Dictionary<string, object>();

        public DataObject() { }

        public DataObject(object data) => SetData(data);

        public DataObject(string format, object data, bool autoConvert) => SetData(format, data);

        public DataObject(string format, object data) => SetData(format, data);

        public DataObject(Type format, object data) => SetData(format, data);

        public object GetData(string format, bool autoConvert) => GetData(format);

        public object GetData(string format) => formats.TryGetValue(format, out object data) ? data : null;

        public object GetData(Type format) => GetData(format.FullName);

        public bool GetDataPresent(string format, bool autoConvert) => GetDataPresent(format);

        public bool GetDataPresent(string format) => formats.ContainsKey(format);

        public bool GetDataPresent(Type format) => GetDataPresent(format.FullName);

        public string[] GetFormats() => formats.Keys.ToArray();

        public string[] GetFormats(bool autoConvert) => GetFormats();

        public void SetData(object data) => SetData(data.GetType(), data);

        public void SetData(string format, object data, bool autoConvert) => SetData(format, data);

        public void SetData(string format, object data) => formats[format] = data;

        public void SetData(Type format, object data) => SetData(format.FullName, data);
    }

    public partial class DragEventArgs
    {
        public IDataObject Data { get; internal set; }
    }
}
