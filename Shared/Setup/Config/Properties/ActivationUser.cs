using System.Windows.Input;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Shared.Setup.Config.Properties
{
    /// <summary>
    /// A user ID entered on an activation prompt, with the description the server gave for it.
    /// </summary>
    public class ActivationUser
    {
        public string Id { get; set; }

        public string Description { get; set; }

        [XmlIgnore, JsonIgnore]
        public ICommand DeleteRowCommand { get; set; }
    }
}
