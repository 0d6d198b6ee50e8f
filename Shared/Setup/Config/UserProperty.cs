using System.Collections.Generic;
using Shared.Setup.Config.Properties;

namespace Shared.Setup.Config
{
    /// <summary>
    /// One answer given during activation, sent with every request as part of the user.
    /// </summary>
    public class UserProperty
    {
        public string Description { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Set for password answers so they are not shown back.
        /// </summary>
        public bool Hide { get; set; }

        /// <summary>
        /// The IDs (with their descriptions) entered on a user-ID prompt; Value holds them joined.
        /// </summary>
        public List<ActivationUser> UserIds { get; set; } = new List<ActivationUser>();
    }
}
