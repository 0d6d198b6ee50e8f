/*
 * Holds the app's persisted settings. The User, Supplier, Configuration, Offline, Bluetooth and
 * Library objects are written as XML to settings.xml under the IFileSystem path. Every XmlIgnore
 * property is a getter recomputed on each access from Configuration parameters, with a fallback
 * when a key is missing. Current lazily deserializes the file once and caches it in a static
 * field; assigning null clears the cache and deletes the file, and Save writes an instance back.
 */
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xamarin.Forms;
using Shared.Legacy.Objects;
using Shared.Legacy.Enums;
using Shared.ServiceInterfaces;
using Shared.Resources;
using Shared.Ordering.Auxiliary;
using Shared.Setup.Config;

namespace Shared.Legacy.Data
{
    public class Settings
    {
        /// <summary>
        /// Public property without XmlIgnore, so it is stored in settings.xml and restored by
        /// Current and Clone.
        /// </summary>
        public bool IsDisabled { get; set; }
        /// <summary>
        /// Kept only in memory. Save, Clone and a reload from file all leave it null, which
        /// switches HeaderDisplayString back to ClientName.
        /// </summary>
        [XmlIgnore]
        public Customer Customer;

        [XmlIgnore]
        public string HeaderDisplayString
        {
            get
            {
                // With a customer set, the text is "Number - Name" cut to its first 30 characters.
                // For number 1001 the prefix "1001 - " takes 7 characters, leaving 23 for the
                // name.
                string s = "";
                if (Customer == null)
                    s = this.ClientName;
                else
                {
                    s = Customer.Number + " - " + Customer.Name;
                    if (s.Length > 30)
                        s = s.Substring(0, 30);
                }
                return s;
            }
        }

        [XmlIgnore]
        public string ClientName
        {
            get
            {
                string key = "client name";
                // Like the other Configuration-backed getters, this checks for the parameter and
                // reads it only when present; otherwise it returns a fixed fallback.
                if (Configuration.HasParameter(key))
                    return Configuration.GetString("client name");
                return "BELLABEX";
            }
        }

        [XmlIgnore]
        public string ClientLogo
        {
            get
            {
                string key = "logo";
                // Returns the asset's path, not its contents; an empty string means no logo is
                // configured.
                if (Configuration.HasAsset(key))
                    return Configuration.GetAssetPath(key);
                return "";
            }
        }

        [XmlIgnore]
        public Color? BackcolorDark
        {
            get
            {
                string key = "backcolor dark";
                // The parameter is a hex string converted to a Color. When it is absent the
                // property is null, so the caller keeps its own colour; the font, input and UOM
                // colours below share this shape.
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("backcolor dark"));
                return null;
            }
        }

        [XmlIgnore]
        public Color? BackcolorLight
        {
            get
            {
                string key = "backcolor light";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("backcolor light"));
                return null;
            }
        }

        [XmlIgnore]
        public Color? InputSelectedBackground
        {
            get
            {
                string key = "input selected color";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("input selected color"));
                return null;
            }
        }

        [XmlIgnore]
        public Color? FontcolorDark
        {
            get
            {
                string key = "fontcolor dark";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("fontcolor dark"));
                return null;
            }
        }

        [XmlIgnore]
        public Color? FontcolorLight
        {
            get
            {
                string key = "fontcolor light";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("fontcolor light"));
                return null;
            }
        }

        [XmlIgnore]
        public Color? UOM1Color
        {
            get
            {
                string key = "uom1 color";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("uom1 color"));
                return null;
            }
        }

        [XmlIgnore]
        public Color? UOM2Color
        {
            get
            {
                string key = "uom2 color";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("uom2 color"));
                return null;
            }
        }

        [XmlIgnore]
        public Color? UOM3Color
        {
            get
            {
                string key = "uom3 color";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("uom3 color"));
                return null;
            }
        }

        /// <summary>
        /// Halves each red, green and blue channel, so (0.8, 0.6, 0.4) becomes (0.4, 0.3, 0.2).
        /// Alpha is not passed to the new Color, and a null input gives Black.
        /// </summary>
        Color darkenColor(Color? color)
        {
            if (color == null)
                return Color.Black;
            else
                return new Color(color.Value.R / 2.0, color.Value.G / 2.0, color.Value.B / 2.0);
        }

        [XmlIgnore]
        public Color? ComponentBackcolor
        {
            get
            {
                string key = "component backcolor";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("component backcolor"));
                // Falls back to LightGray instead of null, so this getter never returns null;
                // ComponentBordercolor relies on that when it reads .Value.
                return Color.LightGray;
            }
        }

        [XmlIgnore]
        public Color? ComponentBordercolor
        {
            get
            {
                // The border is the background at half brightness, recomputed from the configured
                // or fallback background on every read.
                return darkenColor(ComponentBackcolor.Value);
            }
        }

        [XmlIgnore]
        public Color? ComponentForecolor
        {
            get
            {
                string key = "component forecolor";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("component forecolor"));
                // Unlike the background, there is no fallback: this is null when the parameter is
                // absent.
                return null;
            }
        }

        [XmlIgnore]
        public Color? PrebookBackcolor
        {
            get
            {
                string key = "prebook backcolor";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("prebook backcolor"));
                // Falls back to an app resource colour. Color is a struct, so the result is never
                // null and PrebookBordercolor's .Value read holds; the history colours below
                // follow the same rule.
                return ResourceContainer.Get<Color>("colorBackgroundDark");
            }
        }

        [XmlIgnore]
        public Color? PrebookBordercolor
        {
            get
            {
                return darkenColor(PrebookBackcolor.Value);
            }
        }

        [XmlIgnore]
        public Color? PrebookForecolor
        {
            get
            {
                string key = "prebook forecolor";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("prebook forecolor"));
                return ResourceContainer.Get<Color>("fontLight");
            }
        }

        [XmlIgnore]
        public Color? HistoryBackcolor
        {
            get
            {
                string key = "history backcolor";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("history backcolor"));
                return ResourceContainer.Get<Color>("colorBackgroundLight");
            }
        }

        [XmlIgnore]
        public Color? HistoryBordercolor
        {
            get
            {
                return darkenColor(HistoryBackcolor.Value);
            }
        }

        [XmlIgnore]
        public Color? HistoryForecolor
        {
            get
            {
                string key = "history forecolor";
                if (Configuration.HasParameter(key))
                    return Color.FromHex(Configuration.GetString("history forecolor"));
                return ResourceContainer.Get<Color>("fontDark");
            }
        }

        [XmlIgnore]
        public int DaysToKeepSentOrders
        {
            get
            {
                string key = "days to keep sent";
                if (Configuration.HasParameter(key))
                    return Configuration.GetInt32("days to keep sent");
                return 7;
            }
        }

        [XmlIgnore]
        public string LabelLists
        {
            get
            {
                // The four label texts use the configured text or a fixed uppercase default.
                string key = "label lists";
                if (Configuration.HasParameter(key))
                    return Configuration.GetString("label lists");
                return "ORDER GUIDES";
            }
        }

        [XmlIgnore]
        public string ComponentText
        {
            get
            {
                string key = "component text";
                if (Configuration.HasParameter(key))
                    return Configuration.GetString("component text");
                return "COMPONENTS";
            }
        }

        [XmlIgnore]
        public string PrebookText
        {
            get
            {
                string key = "prebook text";
                if (Configuration.HasParameter(key))
                    return Configuration.GetString("prebook text");
                return "PREBOOK";
            }
        }

        [XmlIgnore]
        public string HistoryText
        {
            get
            {
                string key = "history text";
                if (Configuration.HasParameter(key))
                    return Configuration.GetString("history text");
                return "HISTORY";
            }
        }

        [XmlIgnore]
        public string CameraSound
        {
            get
            {
                string key = "camera";
                // Same shape as ClientLogo: an asset path, or an empty string when no such asset
                // exists.
                if (Configuration.HasAsset(key))
                    return Configuration.GetAssetPath(key);
                return "";
            }
        }

        [XmlIgnore]
        public bool HasGroupPrompt
        {
            get
            {
                string key = "prompt group";
                // Boolean flags here and below return false when the parameter is missing, so each
                // feature is off unless configured.
                if (Configuration.HasParameter(key))
                    return Configuration.GetBool(key);
                return false;
            }
        }

        [XmlIgnore]
        public bool SyncInBackground
        {
            get
            {
                string key = "sync background";
                if (Configuration.HasParameter(key))
                    return Configuration.GetBool(key);
                return false;
            }
        }

        [XmlIgnore]
        public SendMethod SendMethod
        {
            get
            {
                // Matching is case-insensitive through ToLower. A missing key or any value other
                // than "batch" or "finalize" leaves BATCH, so "Finalize" gives FINALIZE but
                // "final" gives BATCH.
                SendMethod ret = SendMethod.BATCH;
                string key = "send method";
                if (Configuration.HasParameter(key))
                {
                    switch (Configuration.GetString(key).ToLower())
                    {
                        case "batch":
                            ret = SendMethod.BATCH;
                            break;
                        case "finalize":
                            ret = SendMethod.FINALIZE;
                            break;
                    }
                }
                return ret;
            }
        }

        [XmlIgnore]
        public bool IsOffline
        {
            get
            {
                // Read once into a local, because each OfflineMode access re-reads and re-parses
                // the configuration; both comparisons then see one value.
                OfflineMode offlineMode = OfflineMode;
                // NEVER and ALWAYS fix the answer regardless of runtime state. Only TOGGLE
                // consults Offline.InOfflineMode, and a null Offline then counts as online.
                if (offlineMode == OfflineMode.NEVER)
                    return false;
                if (offlineMode == OfflineMode.ALWAYS)
                    return true;
                if (this.Offline != null && this.Offline.InOfflineMode)
                    return true;
                return false;
            }
        }

        [XmlIgnore]
        public bool OfflineSetupScreen
        {
            get
            {
                // The screen is shown when the mode is TOGGLE. It is also shown when the
                // customer-select or data-refresh flag is on, even if the mode is ALWAYS or NEVER.
                if (OfflineMode == OfflineMode.TOGGLE)
                    return true;
                if (OfflineCustomerSelect)
                    return true;
                if (OfflineDataRefresh)
                    return true;
                return false;
            }
        }

        [XmlIgnore]
        public OfflineMode OfflineMode
        {
            get
            {
                // A missing key, or a value not matched case-insensitively, gives TOGGLE.
                OfflineMode ret = OfflineMode.TOGGLE;
                string key = "offline mode";
                if (Configuration.HasParameter(key))
                {
                    switch (Configuration.GetString(key).ToLower())
                    {
                        case "always":
                            ret = OfflineMode.ALWAYS;
                            break;
                        case "toggle":
                            ret = OfflineMode.TOGGLE;
                            break;
                        case "never":
                            ret = OfflineMode.NEVER;
                            break;
                    }
                }
                return ret;
            }
        }

        [XmlIgnore]
        public bool OfflineCustomerSelect
        {
            get
            {
                string key = "offline customer select";
                if (Configuration.HasParameter(key))
                    return Configuration.GetBool(key);
                return false;
            }
        }

        [XmlIgnore]
        public bool OfflineDataRefresh
        {
            get
            {
                string key = "offline data refresh";
                if (Configuration.HasParameter(key))
                    return Configuration.GetBool(key);
                return false;
            }
        }

        [XmlIgnore]
        public bool OfflineAssets
        {
            get
            {
                string key = "offline assets";
                if (Configuration.HasParameter(key))
                    return Configuration.GetBool(key);
                return false;
            }
        }

        [XmlIgnore]
        public bool OfflineAutoPull
        {
            get
            {
                string key = "offline auto";
                if (Configuration.HasParameter(key))
                    return Configuration.GetBool(key);
                return false;
            }
        }

        [XmlIgnore]
        public bool OfflineAutoPrompt
        {
            get
            {
                string key = "offline auto prompt";
                if (Configuration.HasParameter(key))
                    return Configuration.GetBool(key);
                return false;
            }
        }

        [XmlIgnore]
        public int OfflinePullFrequencyMinutes
        {
            get
            {
                string key = "offline frequency";
                if (Configuration.HasParameter(key))
                    return Configuration.GetInt32(key);
                // A missing parameter gives -1, while the latency and timeout below fall back to
                // 10000.
                return -1;
            }
        }

        [XmlIgnore]
        public int MaximumConnectionLatency
        {
            get
            {
                string key = "max connection latency";
                if (Configuration.HasParameter(key))
                    return Configuration.GetInt32(key);
                return 10000;
            }
        }

        [XmlIgnore]
        public int MaximumConnectionTimeout
        {
            get
            {
                string key = "max connection timeout";
                if (Configuration.HasParameter(key))
                    return Configuration.GetInt32(key);
                return 10000;
            }
        }

        /// <summary>
        /// Cache behind Current; it stays null until the file is read or a value is assigned.
        /// </summary>
        static Settings current;
        public static Settings Previous;

        public static Settings Current
        {
            get
            {
                // Loads lazily on first read. When the file is missing it returns null without
                // caching, so every later read checks the file system again until a file appears
                // or a value is assigned.
                if (current == null)
                {
                    if (!fileSystem.FileExists(fileName))
                        return null;
                    else
                    {
                        string text = fileSystem.ReadAllText(fileName);
                        XmlSerializer serializer = new XmlSerializer(typeof(Settings));
                        using (StringReader reader = new StringReader(text))
                        {
                            // An exception from a malformed file reaches the caller of Current,
                            // and current stays null.
                            current = (Settings)serializer.Deserialize(reader);
                        }
                    }
                }
                return current;
            }
            set
            {
                // Assigning a settings object only caches it and writes nothing; Save must be
                // called to persist it. Assigning null also deletes settings.xml, so the next read
                // returns null.
                current = value;
                if (current == null)
                    fileSystem.Delete(fileName);
            }
        }

        static IFileSystem fileSystem
        {
            get
            {
                // Resolved through DependencyService on every use, so the platform must register
                // an IFileSystem before any load, save or delete.
                return DependencyService.Get<IFileSystem>();
            }
        }

        static string fileName
        {
            get
            {
                // One fixed file name under the platform path, shared by Save, Delete and Current.
                return fileSystem.Path + "/settings.xml";
            }
        }

        /// <summary>
        /// A fresh instance starts true. When the serializer builds an instance from XML, this
        /// initializer runs first and the stored value then replaces it.
        /// </summary>
        public bool IsFirstRun { get; set; } = true;

        public User User { get; set; } = new User();
        /// <summary>
        /// A public field rather than a property, but still serialized, since XmlSerializer
        /// includes public fields.
        /// </summary>
        public SupplierConfiguration Supplier = new SupplierConfiguration();
        public ActivateConfiguration Configuration { get; set; } = new ActivateConfiguration();
        public OfflineConfiguration Offline { get; set; } = new OfflineConfiguration();
        public BluetoothConfiguration Bluetooth { get; set; } = new BluetoothConfiguration();

        /// <summary>
        /// Key/value pairs persisted through SerializableDictionary's custom XML layout.
        /// </summary>
        public HelperLibrary Library { get; set; } = new HelperLibrary();

        public void Save()
        {
            // Cleared before serializing, so the written file records that the first run is over.
            IsFirstRun = false;
            XmlSerializer serializer = new XmlSerializer(typeof(Settings));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, this);
            string text = writer.ToString();
            // Writes this instance whether or not it is the one cached in Current; the cache is
            // not updated.
            fileSystem.WriteAllText(fileName, text);
        }

        public void Delete()
        {
            // Removes the file but leaves the static cache intact, so Current keeps returning the
            // cached object until it is set to null.
            fileSystem.Delete(fileName);
        }

        public string UserPropertyValue(string key)
        {
            if (User == null)
                return "";
            // Uses an exact, case-sensitive key match, and the first matching property wins when
            // keys repeat. An empty string is returned for a missing user or key.
            UserProperty uprop = User.Properties.FirstOrDefault(x => x.Key == key);
            if (uprop == null)
                return "";
            return uprop.Value;
        }

        public Settings Clone()
        {
            // Makes a deep copy by an XML round trip through memory. XmlIgnore members such as
            // Customer are not copied, but the computed getters still work because they read the
            // copied Configuration.
            var ser = new XmlSerializer(typeof(Settings));
            var stream = new MemoryStream();
            ser.Serialize(stream, this);
            stream.Position = 0;
            return (Settings)ser.Deserialize(stream);
        }
    }
}
