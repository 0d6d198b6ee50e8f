/*
 * Access to the app's files folder through DependencyService; callers such as Settings pass full
 * paths built from Path.
 */
using System.Collections.Generic;
using System.IO;

namespace Shared.ServiceInterfaces
{
    /// <summary>
    /// The app's files folder on the device (settings.xml, mobiair.db, Offline).
    /// </summary>
    public interface IFileSystem
    {
        /// <summary>
        /// Root of the files folder; callers join it with "/" and a name, as Path +
        /// "/settings.xml".
        /// </summary>
        string Path { get; }

        bool FileExists(string file);

        string ReadAllText(string file);

        void WriteAllText(string file, string text);

        void Delete(string file);

        void Copy(string source, string destination);

        Stream GetStream(string file);

        IEnumerable<string> GetFiles(string folder);

        void CreateFolder(string folder);

        void DeleteFolder(string folder);
    }
}
