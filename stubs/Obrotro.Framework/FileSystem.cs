// Stand-in for FileSystem of Obrotro.Framework (the maker's framework, not available): file name
// cleaning, unique names and read/write access checks, as the callers use them.
using System;
using System.IO;
using System.Linq;

namespace Obrotro.Framework
{
	public static class FileSystem
	{
		// Characters Windows forbids in a file name, plus those of the running platform.
		private static readonly char[] InvalidChars = Path.GetInvalidFileNameChars().Union("<>:\"/\\|?*").ToArray();

		/// <summary>Replaces characters not allowed in a file name by '_'.</summary>
		public static string BuildValidFileName(string name)
		{
			return new string(name.Select(c => InvalidChars.Contains(c) || c < ' ' ? '_' : c).ToArray());
		}

		/// <summary>Cleans each part of a path; separators and a drive ("C:") are kept.</summary>
		public static string BuildValidPath(string path)
		{
			string[] parts = path.Split('\\', '/');
			for (int i = 0; i < parts.Length; i++)
				if (!(i == 0 && parts[i].Length == 2 && parts[i][1] == ':'))
					parts[i] = BuildValidFileName(parts[i]);
			return string.Join(@"\", parts);
		}

		/// <summary>Returns the file name, or "name (n).ext" with the first n that does not exist yet.</summary>
		public static string GetUniqueFileName(string file)
		{
			string dir = Path.GetDirectoryName(file), name = Path.GetFileNameWithoutExtension(file), ext = Path.GetExtension(file);
			string result = file;
			for (int n = 1; File.Exists(result); n++)
				result = Path.Combine(dir, string.Format("{0} ({1}){2}", name, n, ext));
			return result;
		}

		/// <summary>True when the file exists and can be opened for reading (not locked by another process).</summary>
		public static bool CheckReadAccess(string file)
		{
			try { using (File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read)) return true; }
			catch (Exception) { return false; }
		}

		/// <summary>True when a file can be created in the file's directory and the file itself is not read-only.</summary>
		public static bool CheckWriteAccess(string file)
		{
			try
			{
				if (File.Exists(file) && (File.GetAttributes(file) & FileAttributes.ReadOnly) != 0)
					return false;
				string dir = Path.GetDirectoryName(Path.GetFullPath(file));
				string probe = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".tmp");
				File.Create(probe).Dispose();
				File.Delete(probe);
				return true;
			}
			catch (Exception) { return false; }
		}

		/// <summary>True when the file can be opened (or created) for exclusive writing; a file created here is removed again.</summary>
		public static bool CheckWriteAccessToFile(string file)
		{
			bool existed = File.Exists(file);
			try
			{
				using (File.Open(file, FileMode.OpenOrCreate, FileAccess.Write, FileShare.None)) { }
				if (!existed)
					File.Delete(file);
				return true;
			}
			catch (Exception) { return false; }
		}
	}
}
