/*
 * Thin wrappers over System.IO that the shared code reaches through IFileSystem; each member
 * passes its path straight to File or Directory, so their exceptions go to the caller.
 */
using System.Collections.Generic;
using System.IO;
using Shared.ServiceInterfaces;

namespace Shared.Droid.Services
{
	/// <summary>
	/// The app's private files folder (Context.FilesDir); callers pass full paths under Path.
	/// </summary>
	public class FileSystem : IFileSystem
	{
		public string Path => Android.App.Application.Context.FilesDir.AbsolutePath;

		public bool FileExists(string file) => File.Exists(file);

		public string ReadAllText(string file) => File.ReadAllText(file);

		public void WriteAllText(string file, string text) => File.WriteAllText(file, text);

		public void Delete(string file) => File.Delete(file);

		/// <summary>
		/// Overwrite is on, so an existing destination file is replaced.
		/// </summary>
		public void Copy(string source, string destination) => File.Copy(source, destination, true);

		public Stream GetStream(string file) => File.OpenRead(file);

		public IEnumerable<string> GetFiles(string folder) => Directory.GetFiles(folder);

		public void CreateFolder(string folder) => Directory.CreateDirectory(folder);

		/// <summary>
		/// Recursive: the folder's files and subfolders are deleted with it.
		/// </summary>
		public void DeleteFolder(string folder) => Directory.Delete(folder, true);
	}
}
