using System.IO;
using System.Xml.Serialization;
using Shared.ServiceInterfaces;
using Shared.Setup.Config;
using Xamarin.Forms;

namespace Shared.Setup
{
    /// <summary>
    /// The device's state, kept in settings.xml in the files folder: who it is activated as, the
    /// supplier's configuration, offline, disabled and printer state. SettingsReader reads the
    /// configuration's values.
    /// </summary>
    public class Settings
    {
        static Settings instance;

        /// <summary>
        /// Read from settings.xml on first use; a device with no settings.xml gets new, not
        /// activated settings, which are not saved until Save.
        /// </summary>
        public static Settings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = load() ?? new Settings();
                }
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        static IFileSystem fileSystem
        {
            get { return DependencyService.Get<IFileSystem>(); }
        }

        static string fileName
        {
            get { return fileSystem.Path + "/settings.xml"; }
        }

        static Settings load()
        {
            if (!fileSystem.FileExists(fileName))
            {
                return null;
            }
            using (var reader = new StringReader(fileSystem.ReadAllText(fileName)))
            {
                var settings = (Settings)new XmlSerializer(typeof(Settings)).Deserialize(reader);
                settings.Activated = true;
                return settings;
            }
        }

        /// <summary>
        /// Settings are first saved when activation completes (activation removes settings.xml
        /// first), so settings read from or saved to settings.xml are activated ones.
        /// </summary>
        [XmlIgnore]
        public bool Activated { get; private set; }

        public bool IsDisabled { get; set; }

        public bool IsOffline { get; set; }

        public User User { get; set; } = new User();

        public SupplierConfiguration Supplier { get; set; } = new SupplierConfiguration();

        public ActivateConfiguration Configuration { get; set; } = new ActivateConfiguration();

        public OfflineConfiguration Offline { get; set; } = new OfflineConfiguration();

        public BluetoothConfiguration Bluetooth { get; set; } = new BluetoothConfiguration();

        [XmlIgnore]
        public ActivateRespond ActivateRespond { get; set; } = new ActivateRespond();

        public void Save()
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(Settings)).Serialize(writer, this);
            fileSystem.WriteAllText(fileName, writer.ToString());
            Activated = true;
        }
    }
}
