/*
 * Saves and loads device templates in a subfolder named after the device, under the preferences
 * directory. SaveTemplate wraps the device in a DevTemplate and writes it as
 * "<fileName>.mttemplate". GetTemplates reads every file in that device's folder back as a
 * DevTemplate.
 */
using VelleNix;
using static VelleNix.Device;
using LORRIRIA;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PrivateLabel;
using LORRIRIA.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

namespace LORRIRIA
{
    public static class DeviceTemplate
    {
        /// <summary>
        /// The path ends in a backslash, so the device name can be appended directly.
        /// </summary>
        static string templatePath = Preferences.PrefDir + "DeviceTemplates\\";

        public static DevTemplate[] GetTemplates(Device device)
        {
            List<DevTemplate> temp = new List<DevTemplate>();
            // A device with no template folder yields an empty array rather than an error.
            if (Directory.Exists(templatePath + device.Name))
            {

                DirectoryInfo dirInf = new DirectoryInfo(templatePath + device.Name);
                foreach (FileInfo file in dirInf.GetFiles())
                {
                    // Every file in the folder is deserialized, whatever its extension. Each
                    // result is cast to DevTemplate, so an object of another type throws
                    // InvalidCastException.
                    temp.Add((DevTemplate)SerializerHelper.DeserializePreferencesFile(file.FullName, false));
                }
            }

            return temp.ToArray();
        }

        public static void SaveTemplate(Device device, string fileName)
        {
            // This local shadows the static field and adds the device's folder to it.
            string templatePath = DeviceTemplate.templatePath + device.Name;
            if (!Directory.Exists(templatePath))
            {
                Directory.CreateDirectory(templatePath);
            }
            SerializerHelper.SerializePreferencesFile(templatePath +
                "\\" + fileName + ".mttemplate", new DevTemplate()
                {
                    Name = fileName,
                    Device = device,
                }, false);
        }
    }
}
