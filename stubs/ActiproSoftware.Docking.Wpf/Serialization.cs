// Stand-in for ActiproSoftware.Windows.Controls.Docking.Serialization (Actipro Docking, not to be had): saves which
// tool windows are open and which window is active to an XML file, and restores that layout.
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace ActiproSoftware.Windows.Controls.Docking.Serialization
{
    public class DockSiteLayoutSerializer
    {
        /// <summary>Whether loading a layout leaves the open document windows open (otherwise they are closed).</summary>
        public bool CanKeepExistingDocumentWindowsOpen { get; set; }

        public void SaveToFile(string path, DockSite dockSite)
        {
            // Saves only which tool windows are open and which window is active; Actipro's
            // serializer also saves where windows are docked and their sizes.
            new XElement("DockSiteLayout",
                new XAttribute("Active", dockSite.ActiveWindow?.Name ?? string.Empty),
                dockSite.ToolWindows.Where(w => !string.IsNullOrEmpty(w.Name))
                    .Select(w => new XElement("ToolWindow", new XAttribute("Name", w.Name), new XAttribute("IsOpen", w.Visibility == Visibility.Visible))))
                .Save(path);
        }

        public void LoadFromFile(string path, DockSite dockSite)
        {
            XElement layout = XElement.Load(path);
            if (!CanKeepExistingDocumentWindowsOpen)
                foreach (DocumentWindow window in dockSite.DocumentWindows.ToList()) window.Close();
            foreach (XElement e in layout.Elements("ToolWindow"))
            {
                ToolWindow window = dockSite.ToolWindows.FirstOrDefault(w => w.Name == (string)e.Attribute("Name"));
                if (window != null) window.Visibility = (bool)e.Attribute("IsOpen") ? Visibility.Visible : Visibility.Collapsed;
            }
            string active = (string)layout.Attribute("Active");
            dockSite.Documents.Concat(dockSite.ToolWindows).FirstOrDefault(w => !string.IsNullOrEmpty(active) && w.Name == active)?.Activate();
        }
    }
}
