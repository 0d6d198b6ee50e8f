using System.IO;
using System.Xml.Linq;
using Xamarin.Forms;
using Shared.ServiceInterfaces;
using Shared.Setup;

namespace Shared.Mapping
{
    /// <summary>
    /// Brings a settings.xml written by the earlier app (Legacy.Data.Settings) to the current
    /// form. Both are kept in the same file: the earlier one records IsFirstRun and works out its
    /// offline state, the current one stores IsOffline.
    /// </summary>
    public class SettingsUpdateMapper
    {
        private XElement root;

        public SettingsUpdateMapper()
        {
            var fileSystem = DependencyService.Get<IFileSystem>();
            var file = fileSystem.Path + "/settings.xml";

            if (fileSystem.FileExists(file))
            {
                root = XDocument.Load(new StringReader(fileSystem.ReadAllText(file))).Root;
            }
        }

        /// <summary>
        /// The file was saved by the current app.
        /// </summary>
        public bool NewSettingsExist => root?.Element("IsOffline") != null;

        /// <summary>
        /// The file was saved by the earlier app.
        /// </summary>
        public bool Required => root?.Element("IsFirstRun") != null;

        /// <summary>
        /// The shared parts (user, supplier, configuration, offline, printer, disabled) already read
        /// into Settings.Instance from the same file; the offline state is taken over as the
        /// earlier settings work it out, and the file is saved in the current form.
        /// </summary>
        public void Update()
        {
            var settings = Settings.Instance;

            var legacy = new Legacy.Data.Settings() { Configuration = settings.Configuration, Offline = settings.Offline };

            settings.IsOffline = legacy.IsOffline;
            settings.Save();
        }
    }
}
