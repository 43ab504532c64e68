// Stand-in for WPFLocalizeExtension's FELoc (outside library, not served): an element whose Content is
// the text named by Key ("Assembly:Dictionary:Key", a .resx of that assembly) in LocalizeDictionary's culture.
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using WPFLocalizeExtension.Engine;

namespace WPFLocalizeExtension.Extensions
{
    public class FELoc : FrameworkElement
    {
        public static readonly DependencyProperty KeyProperty = DependencyProperty.Register(
            nameof(Key), typeof(string), typeof(FELoc), new PropertyMetadata(null, (d, e) => ((FELoc)d).Update()));

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            nameof(Content), typeof(object), typeof(FELoc));

        public FELoc()
        {
            LocalizeDictionary.Instance.PropertyChanged += (s, e) => Update();
        }

        public string Key
        {
            get { return (string)GetValue(KeyProperty); }
            set { SetValue(KeyProperty, value); }
        }

        public object Content
        {
            get { return GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        private void Update()
        {
            Content = Lookup(Key) ?? Key;
        }

        private static string Lookup(string key)
        {
            string[] parts = key?.Split(':');
            if (parts == null || parts.Length != 3) return null;
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == parts[0]);
            string resource = assembly?.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + parts[1] + ".resources") || n == parts[1] + ".resources");
            if (resource == null) return null;
            var manager = new ResourceManager(resource.Substring(0, resource.Length - ".resources".Length), assembly);
            return manager.GetString(parts[2], LocalizeDictionary.Instance.Culture);
        }
    }
}
