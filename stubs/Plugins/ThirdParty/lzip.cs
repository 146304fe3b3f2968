// Stands in for the lzip native zip plug-in (lzip.decompress_File), extracting with System.IO.Compression.
#pragma warning disable CS8981 // the plug-in's class name is lower case
using System;
using System.IO;
using System.IO.Compression;

public class lzip
{
	/// <summary>
	/// Extracts every entry of the zip archive at zipArchive under outPath, keeping the entries'
	/// folders and overwriting files already there. fullsize receives the total uncompressed size
	/// in bytes of what was written. Returns 1 on success, -1 when the archive cannot be opened or
	/// read, -2 when an entry cannot be written (or would land outside outPath).
	/// </summary>
	public static int decompress_File(string zipArchive, string outPath, ref int fullsize)
	{
		ZipArchive archive;
		try
		{
			archive = ZipFile.OpenRead(zipArchive);
		}
		catch (Exception)
		{
			return -1;
		}

		using (archive)
		{
			string root = Path.GetFullPath(string.IsNullOrEmpty(outPath) ? "." : outPath);
			string rootWithSeparator = root.EndsWith(Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
			long total = 0;

			foreach (ZipArchiveEntry entry in archive.Entries)
			{
				string target = Path.GetFullPath(Path.Combine(root, entry.FullName));
				if (!target.StartsWith(rootWithSeparator, StringComparison.Ordinal) && target != root)
				{
					return -2;
				}

				try
				{
					// An entry whose name ends with a slash is a folder.
					if (entry.FullName.EndsWith("/") || entry.FullName.EndsWith("\\"))
					{
						Directory.CreateDirectory(target);
						continue;
					}

					string folder = Path.GetDirectoryName(target);
					if (!string.IsNullOrEmpty(folder))
					{
						Directory.CreateDirectory(folder);
					}
					entry.ExtractToFile(target, true);
					total += entry.Length;
				}
				catch (InvalidDataException)
				{
					return -1;
				}
				catch (IOException)
				{
					return -2;
				}
				catch (UnauthorizedAccessException)
				{
					return -2;
				}
			}

			fullsize = (int)Math.Min(total, int.MaxValue);
		}
		return 1;
	}
}
