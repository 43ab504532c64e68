// Stand-in for ActiproSoftware.Windows.DocumentManagement (Actipro Shared, not to be had): the recently opened
// documents list, kept most recent first and saved to / loaded from XML text.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ActiproSoftware.Windows.DocumentManagement
{
    public interface IDocumentReference
    {
        string Name { get; set; }
        Uri Location { get; set; }
        DateTime LastOpenedDateTime { get; set; }
    }

    public class DocumentReference : IDocumentReference
    {
        public string Name { get; set; }
        public Uri Location { get; set; }
        public DateTime LastOpenedDateTime { get; set; }
    }

    public class RecentDocumentManager
    {
        public ObservableCollection<IDocumentReference> Documents { get; } = new ObservableCollection<IDocumentReference>();

        /// <summary>Puts the documents back in order, the most recently opened first.</summary>
        public void RebindFilteredDocuments()
        {
            var ordered = Documents.OrderByDescending(d => d.LastOpenedDateTime).ToList();
            for (int i = 0; i < ordered.Count; i++)
                Documents.Move(Documents.IndexOf(ordered[i]), i);
        }

        public string Serialize()
        {
            return new XElement("RecentDocuments", Documents.Select(d => new XElement("Document",
                new XAttribute("Name", d.Name ?? string.Empty), new XAttribute("Location", d.Location?.OriginalString ?? string.Empty),
                new XAttribute("LastOpened", d.LastOpenedDateTime.ToString("o", CultureInfo.InvariantCulture))))).ToString();
        }

        public void Deserialize(string text)
        {
            Documents.Clear();
            foreach (XElement e in XElement.Parse(text).Elements("Document"))
                Documents.Add(new DocumentReference
                {
                    Name = (string)e.Attribute("Name"),
                    Location = new Uri((string)e.Attribute("Location"), UriKind.RelativeOrAbsolute),
                    LastOpenedDateTime = DateTime.Parse((string)e.Attribute("LastOpened"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                });
            RebindFilteredDocuments();
        }
    }
}
