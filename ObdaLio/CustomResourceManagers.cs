/*
 * ResourceManager that reads resource sets straight from the main assembly's manifest resources.
 * For a requested culture it walks up the culture parents until a manifest name matches. It caches
 * the loaded set in ResourceSets and falls back to the base lookup when no stream is found.
 * GetResourceFileName renames the culture part of each file name, turning its leading dot into an
 * underscore.
 */
using System;
using System.Linq;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Collections;
using System.IO;

namespace ObdaLio
{
    public class CustomResourceManager : ResourceManager
    {
        
        /// <summary>
        /// Read lazily from the main assembly's NeutralResourcesLanguage attribute on the first
        /// cache miss.
        /// </summary>
        CultureInfo _neutralResourcesCulture;

        public CustomResourceManager(string baseName, Assembly assembly) : base(baseName, assembly)
        {
        }

        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            ResourceSet rs = (ResourceSet)this.ResourceSets[culture];
            if (rs == null)
            {
                Stream stream = null;
                String fileName = null;

                if (_neutralResourcesCulture == null)
                {
                    _neutralResourcesCulture = ResourceManager.GetNeutralResourcesLanguage(this.MainAssembly);
                }

                string[] manifestResourceNames = this.MainAssembly.GetManifestResourceNames();
                do
                {
                    // The neutral culture's resources sit in the file without a culture suffix, so
                    // that culture is mapped to the invariant culture.
                    if (_neutralResourcesCulture.Equals(culture))
                    {
                        culture = CultureInfo.InvariantCulture;
                    }

                    fileName = GetResourceFileName(culture);
                    if (manifestResourceNames.Contains(fileName))
                    {
                        break;
                    }

                    // Not found, so the search moves one step up. For example, with a neutral
                    // culture of "en", the walk goes de-DE, then de, then invariant, stopping at
                    // the first name present in the manifest.
                    culture = culture.Parent;
                }
                while (!_neutralResourcesCulture.Equals(culture));

                stream = this.MainAssembly.GetManifestResourceStream(fileName);

                if (stream != null)
                {
                    rs = new ResourceSet(stream);
                    // The set is stored under the culture where the search stopped, which can
                    // differ from the requested culture.
                    AddResourceSet(this.ResourceSets, culture, ref rs);
                }
                else
                {
                    rs = base.InternalGetResourceSet(culture, createIfNotExists, tryParents);
                }
            }
            return rs;
        }

        /// <summary>
        /// Adds under a lock. If another set is already cached for this culture, the new one is
        /// disposed and the cached one is returned through rs, so every caller ends up sharing one
        /// instance.
        /// </summary>
        static void AddResourceSet(Hashtable localResourceSets, CultureInfo culture, ref ResourceSet rs)
        {
            lock (localResourceSets)
            {
                ResourceSet objA = (ResourceSet)localResourceSets[culture];
                if (objA != null)
                {
                    if (!object.Equals(objA, rs))
                    {
                        rs.Dispose();
                        rs = objA;
                    }
                }
                else
                {
                    localResourceSets.Add(culture, rs);
                }
            }
        }

        protected override string GetResourceFileName(CultureInfo culture)
        {
            string filename = base.GetResourceFileName(culture);
            // Isolates the culture part. "App.Strings.de-DE.resources" gives ".de-DE", which
            // becomes "_de-DE", giving "App.Strings_de-DE.resources". For the invariant culture
            // the part is empty, so the name stays unchanged.
            string basename = filename.Replace(this.BaseNameField, string.Empty).Replace(".resources", string.Empty);

            if (!string.IsNullOrWhiteSpace(basename))
            {
                string newbasename = basename.Replace(".", "_");
                filename = filename.Replace(basename, newbasename);
            }

            return filename;
        }
    }
}
