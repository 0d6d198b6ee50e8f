// Stand-in for Microsoft.AppCenter (with Analytics and Crashes): nothing leaves the device; what the
// SDK would send (start, custom properties, crash reports) is kept in AppCenter.Sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly List<string> sent = new List<string>();
        private static bool crashesStarted;

        public static IReadOnlyList<string> Sent
        {
            get { lock (sent) return sent.ToArray(); }
        }

        /// <summary>
        /// Starting Crashes here only hooks this domain's unhandled exceptions and records the
        /// exception text at once, whereas the SDK saves crash reports and sends them on the next
        /// launch.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Record($"start {appSecret} {string.Join(",", services.Select(s => s.Name))}");
            if (!crashesStarted && services.Contains(typeof(Crashes.Crashes)))
            {
                crashesStarted = true;
                AppDomain.CurrentDomain.UnhandledException += (s, e) => Record($"crash {e.ExceptionObject}");
            }
        }

        public static void SetCustomProperties(CustomProperties properties)
        {
            Record("properties " + string.Join(";", properties.Properties.Select(p => $"{p.Key}={p.Value}")));
        }

        internal static void Record(string entry)
        {
            lock (sent)
                sent.Add(entry);
        }
    }

    public class CustomProperties
    {
        internal readonly Dictionary<string, string> Properties = new Dictionary<string, string>();

        public CustomProperties Set(string key, string value)
        {
            Properties[key] = value;
            return this;
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    /// <summary>
    /// Analytics has no members in this stub, unlike the SDK's class, which offers event tracking
    /// such as TrackEvent; here its only effect is that its name appears in the start entry.
    /// </summary>
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
        {
            AppCenter.Record($"error {exception.Message} " + string.Join(";", (properties ?? new Dictionary<string, string>()).Select(p => $"{p.Key}={p.Value}"))
                + " attachments " + string.Join(",", attachments.Select(a => $"{a.FileName}({a.Data.Length})")));
        }
    }

    public class ErrorAttachmentLog
    {
        public string FileName { get; private set; }
        public byte[] Data { get; private set; }
        public string ContentType { get; private set; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName)
        {
            return AttachmentWithBinary(System.Text.Encoding.UTF8.GetBytes(text ?? ""), fileName, "text/plain");
        }

        public static ErrorAttachmentLog AttachmentWithBinary(byte[] data, string fileName, string contentType)
        {
            return new ErrorAttachmentLog { FileName = fileName, Data = data, ContentType = contentType };
        }
    }
}
