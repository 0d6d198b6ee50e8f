using System;
using System.Collections.Generic;
using System.Linq;

namespace Shared.Setup.Config
{
    /// <summary>
    /// Who the device is: the supplier it was activated for, its ids and the activation answers.
    /// </summary>
    public class User
    {
        public string SupplierCode { get; set; }

        /// <summary>
        /// A new user gets new ids; reactivation carries the DeviceId over.
        /// </summary>
        public string DeviceId { get; set; } = Guid.NewGuid().ToString();

        public string InstallId { get; set; } = Guid.NewGuid().ToString();

        public string Version { get; set; }

        public List<UserProperty> Properties { get; set; } = new List<UserProperty>();

        /// <summary>
        /// Replaces the value of the property with this key, or adds it.
        /// </summary>
        public UserProperty SetProperty(string description, string key, string value)
        {
            UserProperty property = Properties.FirstOrDefault(x => x.Key == key);
            if (property == null)
            {
                property = new UserProperty() { Key = key };
                Properties.Add(property);
            }
            property.Description = description;
            property.Value = value;
            return property;
        }
    }
}
