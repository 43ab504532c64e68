/*
 * Holds a named device template that can be serialized, pairing a name with a device. On save, the
 * device is stored as two byte arrays: its model info and its configuration. On load, a virtual
 * device is rebuilt from those arrays, so the device you get back is not the object that was
 * saved.
 */
using System;
using System.Runtime.Serialization;

namespace LORRIRIA
{
    [Serializable]
    public partial class DevTemplate : ISerializable
    {
        private string name;
        private VelleNix.Device device;

        public DevTemplate() { }

        /// <summary>
        /// This is the deserialization constructor. It reads the three keys that GetObjectData
        /// writes, so a key renamed in only one place makes loading fail.
        /// </summary>
        private DevTemplate(SerializationInfo info, StreamingContext context) : this()
        {
            Name = info.GetString("TemplateName");
            byte[] modelInfo = (byte[])info.GetValue("TemplateModelInfo", typeof(byte[]));
            byte[] configuration = (byte[])info.GetValue("TemplateConfiguration", typeof(byte[]));
            Device = VelleNix.Device.CreateVirtualDevice(modelInfo, configuration);
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public VelleNix.Device Device
        {
            get { return device; }
            set { device = value; }
        }

        public override string ToString()
        {
            return Name;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Device must be set before serializing, because its ModelInfo and Configuration are
            // read here.
            info.AddValue("TemplateName", Name);
            info.AddValue("TemplateModelInfo", Device.ModelInfo);
            info.AddValue("TemplateConfiguration", Device.Configuration);
        }
    }
}
