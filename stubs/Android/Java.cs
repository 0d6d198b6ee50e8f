// Stand-in for the Java bindings' base types (Mono.Android): Java.Lang.Object, Java.Interop.Export,
// Java.IO.File, Java.Util.UUID.
using System;

namespace Java.Lang
{
	public class Object : IDisposable
	{
		/// <summary>
		/// Dispose does nothing in this stub, unlike Mono.Android, where it releases the object's
		/// Java global reference.
		/// </summary>
		public void Dispose() { }
	}
}

namespace Java.Interop
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute(string name) { Name = name; }
		public string Name { get; }
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path) { Path = path; }
		public string Path { get; }
		public string AbsolutePath => System.IO.Path.GetFullPath(Path);
	}
}

namespace Java.Util
{
	public sealed class UUID : Java.Lang.Object
	{
		readonly Guid value;
		UUID(Guid value) { this.value = value; }
		public static UUID FromString(string name) => new UUID(Guid.Parse(name));
		public override string ToString() => value.ToString();
	}
}
