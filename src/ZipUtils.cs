/*
 * Static helpers over the SharpZipLib ZipFile type for listing, searching and extracting archive
 * entries, with results written to the Unity log. Most operations come in pairs: a path overload
 * checks that the file exists, opens a ZipFile in a using block, delegates to the ZipFile
 * overload, and turns any exception into a log line plus a false or null result. Extraction goes
 * through ExtractFile, which resolves each entry's target path, refuses any that lands outside the
 * target directory, creates missing folders and copies the data through one shared buffer. The
 * private static flags are only set by their initializers and shape logging and writing for every
 * call.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.BZip2;
using ICSharpCode.SharpZipLib.Tar;

public class ZipUtils
{
	/// <summary>
	/// When true, most progress and listing logs are suppressed; exception and directory-entry logs
	/// are written either way.
	/// </summary>
	static bool silent_ = false;
	/// <summary>
	/// When true, ExtractFile still creates target folders and reports success but writes no file
	/// contents.
	/// </summary>
	static bool dryRun_ = false;
	/// <summary>
	/// Only decides whether an "already exists" line is logged; File.Create replaces an existing
	/// file either way.
	/// </summary>
	static bool overwriteFiles = true;
	static bool restoreDateTime_ = true;
	static int bufferSize_ = 4096;
	/// <summary>
	/// Created lazily by GetBuffer with bufferSize_ bytes and then reused by every extraction.
	/// </summary>
	static byte[] buffer_;

	static public void ListZipArchiveContents(string fileName)
	{
		try 
		{
			FileInfo fileInfo = new FileInfo(fileName);
			if (!fileInfo.Exists)
			{
				Debug.Log("No such file exists " + fileName);
			}
			else
			{
				Debug.Log(fileName);
				try 
				{
					// Disposing the ZipFile here closes the archive once listing is done,
					// including when listing throws.
					using (ZipFile zipFile = new ZipFile(fileName))
					{
						ListZipArchiveContents(zipFile, fileInfo);
					}
				} 
				catch
				(Exception exception)
				{
					Debug.Log("Problem reading archive - " + exception.Message);
				}
			}
		}
		catch (Exception exception)
		{
			Debug.Log("Exception during list operation: " + exception.Message);
		}
	}

	static public void ListZipArchiveContents(ZipFile zipFile, FileInfo fileInfo)
	{
		int entries_ = 0;
		long compressedSize = 0;
		long size = 0;
		StringBuilder sb = new StringBuilder();
		foreach (ZipEntry item in zipFile)
		{
			if (item.IsDirectory)
			{
				// Directory
				sb.AppendFormat("\nDirectory {0}", item.Name);
				continue;
			}
			
			if (!item.IsFile)
			{
				sb.AppendFormat("\nNon file entry {0}", item.Name);
				continue;
			}

			// The column header is added only before the first real file, so an archive with only
			// directories falls through to "Archive is empty!".
			if (entries_ == 0)
			{
				sb.AppendLine("Name              Length Ratio Size           Date & time     CRC-32     Attr");
				sb.AppendLine("------------  ---------- ----- ---------- ------------------- --------   ------");
			}
			++entries_;

			int compressionRatio = GetCompressionRatio(item.CompressedSize, item.Size);
			size += item.Size;
			compressedSize += item.CompressedSize;
			char isCrypted = item.IsCrypted ? '*' : ' ';
			sb.AppendLine(item.Name);
			// Argument 4 is used twice, once for the date and once for the time of the same entry;
			// argument 7 puts the encryption marker right after the blank name column, and the CRC
			// is printed in hex.
			sb.AppendFormat("\n{0,-12}{7} {1,10:0}  {2,3}% {3,10:0} {4,10:d} {4:hh:mm:ss} {5,8:x}   {6,4}", string.Empty,
               item.Size, compressionRatio, item.CompressedSize, item.DateTime, item.Crc,
               InterpretExternalAttributes(item.HostSystem, item.ExternalFileAttributes),isCrypted);
			sb.AppendLine("------------  ---------- ----- ---------- ------------------- --------   ------");
		}

		if (entries_ == 0) 
		{
			sb.AppendFormat("\nArchive is empty!");
		} 
		else 
		{
			sb.AppendLine("------------  ---------- ----- ---------- ------------------- --------   ------");
			// The size column of this totals row is the archive's size on disk; the ratio uses the
			// summed compressed and uncompressed sizes of the listed files.
			sb.AppendFormat("\n{0,-12}  {1,10:0}  {2,3}% {3,10:0} {4,10:d} {4:hh:mm:ss}",
			    entries_ + " entries", size, GetCompressionRatio(compressedSize, size), fileInfo.Length, fileInfo.LastWriteTime);
			sb.AppendLine("------------  ---------- ----- ---------- ------------------- --------   ------");
		}
		if (!silent_)
		{
			Debug.Log(sb);
		}
	}

	static public bool FindFileInZip(string zipFileName, string fileToSearch, bool logInfos = false)
	{
		try
		{
			FileInfo fileInfo = new FileInfo(zipFileName);
			if (!fileInfo.Exists)
			{
				Debug.Log("No such Zip file exists : " + zipFileName);
			}
			else
			{
				try 
				{
					using (ZipFile zipFile = new ZipFile(zipFileName))
					{
						return FindFileInZip(zipFile, fileToSearch, logInfos);
					}
				} 
				catch(Exception exception)
				{
					Debug.Log("Problem reading archive - " + exception.Message);
				}
			}
		}
		catch (Exception exception)
		{
			Debug.Log("Exception during list operation: " + exception.Message);
		}
		
		return false;
	}

	/// <summary>
	/// Matches the whole stored name exactly and case-sensitively, folder path included, so "a.txt"
	/// does not find "data/a.txt"; the first match wins.
	/// </summary>
	static public bool FindFileInZip(ZipFile zipFile, string fileToSearch, bool logInfos = false)
	{
		foreach (ZipEntry item in zipFile)
		{
			if (item.Name == fileToSearch) 
			{
				if (logInfos)
				{
					StringBuilder sb = new StringBuilder();
					int compressionRatio = GetCompressionRatio(item.CompressedSize, item.Size);
					char isCrypted = item.IsCrypted ? '*' : ' ';
					sb.AppendLine(item.Name);
					sb.AppendFormat("\n{0,-12}{7} {1,10:0}  {2,3}% {3,10:0} {4,10:d} {4:hh:mm:ss} {5,8:x}   {6,4}", string.Empty,
					                item.Size, compressionRatio, item.CompressedSize, item.DateTime, item.Crc,
					                InterpretExternalAttributes(item.HostSystem, item.ExternalFileAttributes),isCrypted);
					Debug.Log(sb);
					// With logInfos, the match is also written out to persistentDataPath through
					// GetContent, not only logged.
					GetContent(zipFile, item);
				}
				return true;
			}					
		}
		return false;
	}

	static public bool FindDirectoryInZip(string zipFileName, string directoryToSearch)
	{
		try
		{
			FileInfo fileInfo = new FileInfo(zipFileName);
			if (!fileInfo.Exists)
			{
				Debug.Log("No such Zip file exists : " + zipFileName);
			}
			else
			{
				try 
				{
					using (ZipFile zipFile = new ZipFile(zipFileName))
					{
						return FindDirectoryInZip(zipFile, directoryToSearch);
					}
				} 
				catch(Exception exception)
				{
					Debug.Log("Problem reading archive - " + exception.Message);
				}
			}
		}
		catch (Exception exception)
		{
			Debug.Log("Exception during list operation: " + exception.Message);
		}
		
		return false;
	}
	static public bool FindDirectoryInZip(ZipFile zipFile, string directoryToSearch)
	{
		foreach (ZipEntry item in zipFile)
		{
			// The added slash keeps "maps" from matching "mapsold/x", while a folder entry "maps/"
			// itself counts as a match.
			if (item.Name.StartsWith(directoryToSearch + "/")) 
			{
				return true;
			}					
		}
		return false;
	}

	static public FileInfo[] GetAllFilesNameInDirectory(string zipFileName, string directoryToGetAllFiles, bool getFullName = true, bool logInfos = false)
	{
		try
		{
			FileInfo fileInfo = new FileInfo(zipFileName);
			if (!fileInfo.Exists)
			{
				Debug.Log("No such Zip file exists : " + zipFileName);
			}
			else
			{
				try 
				{
					using (ZipFile zipFile = new ZipFile(zipFileName))
					{
						return GetAllFilesNameInDirectory(zipFile, directoryToGetAllFiles, getFullName, logInfos);
					}
				} 
				catch(Exception exception)
				{
					Debug.Log("Problem reading archive - " + exception.Message);
				}
			}
		}
		catch (Exception exception)
		{
			Debug.Log("Exception during list operation: " + exception.Message);
		}

		// Returns null when the archive is missing or unreadable, whereas the overload below
		// returns an empty array when nothing matches.
		return null;
	}
	static public FileInfo[] GetAllFilesNameInDirectory(ZipFile zipFile, string directoryToGetAllFiles, bool getFullName = true, bool logInfos = false)
	{
		List<FileInfo> list = new List<FileInfo>();
		foreach (ZipEntry item in zipFile)
		{
			// Files in nested folders match too, since only the prefix is checked.
			if (item.Name.StartsWith(directoryToGetAllFiles + "/") && item.IsFile)
			{
				// The path joins the archive name, a "!" and the entry name through SystemUtil;
				// the FileInfo only wraps that string and does not point to a file on disk.
				string fileInfoFullNameValue = getFullName ? SystemUtil.filePath(SystemUtil.combinePath(zipFile.Name + "!", item.Name, string.Empty, string.Empty)) : item.Name;
				FileInfo fileInfo = new FileInfo(fileInfoFullNameValue);
				list.Add(fileInfo);
				if (!silent_)
				{
					Debug.Log("fileInfo.FullName=" + fileInfo.FullName);
				}
				fileInfo = null;
			}					
		}
		return list.ToArray();
	}

	public static void GetContent(ZipFile zipFile, ZipEntry entry)
	{
		StringBuilder builder = new StringBuilder();
		// The entry is read as text; the StreamReader owns this stream and disposes it at the end
		// of its using block.
		Stream stream = zipFile.GetInputStream(entry);
		builder.AppendFormat(">> GetContent >> {0} : {1}\n", zipFile.Name, entry.Name);
		using (StreamReader streamReader = new StreamReader(stream))
		{
			string fileName = entry.Name;
			if (fileName.Contains("/") || fileName.Contains("\\"))
			{
				// Only the bare file name is kept, so entries with the same name in different
				// folders overwrite each other's copy.
				fileName = Path.GetFileName(fileName);
			}
			
			try
			{
				using (StreamWriter writer = System.IO.File.CreateText(Application.persistentDataPath + "/" + fileName))
				{
					// The whole content is read into memory, written out and also added to the log
					// text.
					string content = streamReader.ReadToEnd();
					writer.Write(content);
					builder.AppendLine(content);
				}
			}
			catch(System.IO.IOException e)
			{
				Debug.Log(e);
			}
			catch(Exception e)
			{
				Debug.Log(e);
			}
		}
		builder.AppendLine("<< GetContent <<");
		Debug.Log(builder);
	}

	static public bool DecompressArchiveFile(string fileName, string fileToExtract, string targetDir)
	{
		bool returnvalue = true;
		try
		{
			using(ZipFile zipFile = new ZipFile(fileName)) 
			{
				foreach (ZipEntry zipEntry in zipFile) 
				{
					if (zipEntry.IsFile)
					{
						// The && chain calls ExtractFile only for the entry whose name equals
						// fileToExtract, and warns only when that call returns false and logging
						// is on.
						if (zipEntry.Name == fileToExtract && !ExtractFile(zipFile.GetInputStream(zipEntry), zipEntry, targetDir)&& !silent_)
						{
							Debug.LogWarning("Extraction failed " + zipEntry.Name);
						}
					}
					else if (zipEntry.IsDirectory)
					{
						Debug.Log("IsDirectory : " + zipEntry.Name);
					}
					else if (!silent_)
					{
						Debug.Log("Skipping " + zipEntry.Name);
					}
				}
				
				if (!silent_)
				{
					Debug.Log("Done");
				}
			}
		}
		catch (Exception exception) 
		{
			Debug.Log("Exception decompressing - " + exception);
			returnvalue = false;
		}
		// False only when an exception escapes; a false from ExtractFile, or no matching entry at
		// all, still returns true.
		return returnvalue;
	}

	static public bool DecompressArchiveDirectories(string fileName, string[] directoriesToExtract, string targetDir)
	{
		Debug.Log(">> DecompressArchiveDirectories >> fileName=" + fileName + " / directoriesToExtract Length=" + directoriesToExtract.Length + " / targetDir:" + targetDir);
		int decompressedFilesCount = 0;
		bool returnvalue = true;
		try
		{
			using(ZipFile zipFile = new ZipFile(fileName)) 
			{
				foreach (ZipEntry zipEntry in zipFile) 
				{
					if (zipEntry.IsFile)
					{
						foreach(string directoryToExtract in directoriesToExtract)
						{
							// Unlike FindDirectoryInZip, no slash is added, so "maps" also matches
							// "mapsold/x"; an entry matching two prefixes, such as "a" and "a/b",
							// is extracted and counted twice.
							if (zipEntry.Name.StartsWith(directoryToExtract))
							{
								if (ExtractFile(zipFile.GetInputStream(zipEntry), zipEntry, targetDir))
								{
									decompressedFilesCount++;
								}
								else if (!silent_)
								{
									Debug.LogWarning("Extraction failed " + zipEntry.Name);
								}
							}
						}
					}
					else if (zipEntry.IsDirectory)
					{
						Debug.Log("IsDirectory : " + zipEntry.Name);
					}
					else if (!silent_)
					{
						Debug.Log("Skipping " + zipEntry.Name);
					}
				}
				
				if (!silent_)
				{
					Debug.Log("<< DecompressArchiveDirectories Done - decompressedFilesCount=" + decompressedFilesCount);
				}
			}
		}
		catch (Exception exception) 
		{
			Debug.Log("Exception decompressing - " + exception);
			returnvalue = false;
		}
		return returnvalue;
	}

	static public bool ExtractFile(Stream inputStream, ZipEntry theEntry, string targetDir)
	{
		// These checks throw instead of returning false; the callers in this class only pass file
		// entries with a live input stream.
		if (inputStream == null) {
			throw new ArgumentNullException("inputStream");
		}
		
		if (theEntry == null) {
			throw new ArgumentNullException("theEntry");
		}
		
		if (!theEntry.IsFile) {
			throw new ArgumentException("Not a file", "theEntry");
		}
		
		if (targetDir == null) {
			throw new ArgumentNullException("targetDir");
		}
		
		bool extractStatus_ = true;
		
		bool validEntry_ = theEntry.Name.Length > 0;
		
		StringBuilder outString_ = new StringBuilder();
		
		// Entries with an empty name return false before any path is built or anything is logged.
		if (!validEntry_)
		{
			outString_.AppendLine("Ignoring empty name");
			return false;
		}
		
		string entryFileName; 
		// A rooted name has its root stripped so it lands under targetDir, for example
		// "/data/x.txt" becomes "data/x.txt".
		if (Path.IsPathRooted(theEntry.Name)) 
		{
			string workName = Path.GetPathRoot(theEntry.Name);
			workName = theEntry.Name.Substring(workName.Length);
			entryFileName = Path.Combine(Path.GetDirectoryName(workName), Path.GetFileName(theEntry.Name));
		} 
		else 
		{
			entryFileName = theEntry.Name;
		}
		string targetName = Path.Combine(targetDir, entryFileName);
		
		string targetFullName = Path.GetFullPath(targetName);
		// Names with ".." parts can resolve above targetDir, for example "../x.txt"; such entries
		// are logged and skipped with a false result.
		if (!IsInsideDirectory(targetDir, targetFullName))
		{
			outString_.AppendLine("Ignoring entry outside target directory " + theEntry.Name);
			if (!silent_)
			{
				Debug.Log(outString_.ToString());
			}
			return false;
		}
		
		string targetPath = Path.GetDirectoryName(targetFullName);
		outString_.AppendLine("Try to Decompress targetfile name " + entryFileName);
		outString_.AppendLine("Try to Decompress targetpath " + targetPath);
		
		if (validEntry_) 
		{
			// If folder creation fails the entry is skipped and false is returned; the overwrite
			// check only runs when the folder already exists.
			if (!Directory.Exists(targetPath))
			{
				try 
				{
					outString_.AppendLine("Create directory " + targetPath);
					Directory.CreateDirectory(targetPath);
				}
				catch (Exception exception) 
				{
					outString_.AppendLine("Exception creating directory " + targetPath + " >> " + exception.Message);
					extractStatus_ = false;
					validEntry_ = false;
				}
			}
			else if (overwriteFiles && File.Exists(targetName))
			{
				outString_.AppendLine("File " + targetName + " already exists.  Overwrite ");
				validEntry_ = true;
			}
		}
		
		// Unzip file
		if (validEntry_) 
		{
			outString_.AppendLine("targetName=" + targetName);
			if (!dryRun_) 
			{
				// File.Create replaces any existing file; an exception during the copy is not
				// caught here and reaches the caller's catch.
				using (FileStream outputStream = File.Create(targetName)) 
				{
					outString_.AppendLine("Copy file");
					StreamUtils.Copy(inputStream, outputStream, GetBuffer());
				}
				
				if (restoreDateTime_)
				{
					try
					{
						// Sets the file's modified time to the entry's stored time; a failure here
						// is only logged and does not change the result.
						File.SetLastWriteTime(targetName, theEntry.DateTime);
					}
					catch (Exception fileException)
					{				
						outString_.AppendFormat("\nThe 'SetLastWriteTime' process failed: {0}", fileException.ToString());
					}
				}
			}
			outString_.AppendLine(" OK");
		}
		if (!silent_)
		{
			Debug.Log(outString_.ToString());
		}
		return extractStatus_;
	}

	#region Misc

	// Tells whether a full path lies within the given base directory
	static private bool IsInsideDirectory(string baseDir, string fullPath)
	{
		// An empty base means the current directory; the trailing separator added below keeps
		// "/out" from accepting "/outside/x".
		string basePath = Path.GetFullPath(baseDir.Length == 0 ? "." : baseDir);
		if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) && !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
		{
			basePath += Path.DirectorySeparatorChar;
		}
		// Ordinal comparison, so the check is case-sensitive even on file systems that are not.
		return fullPath.StartsWith(basePath, StringComparison.Ordinal);
	}

	// Get the buffer
	static private byte[] GetBuffer()
	{
		if ( buffer_ == null ) buffer_ = new byte[ bufferSize_ ];
		return buffer_;
	}

	static int GetCompressionRatio(long packedSize, long unpackedSize)
	{
		int result = 0;
		// Returns 0 when unpacked size is 0 or smaller than packed size; for example 250 packed of
		// 1000 gives round((1 − 0.25) × 100) = 75.
		if (unpackedSize > 0 && unpackedSize >= packedSize)
		{
			result = (int)System.Math.Round((1.0 - (double)packedSize/(double)unpackedSize) * 100.0);
		}
		return result;
	}

	static string InterpretExternalAttributes(int operatingSystem, int attributes)
	{
		string returnvalue = string.Empty;
		
		// Each tested bit adds its letter or "-", giving 7 characters for host 0 and 14 for host
		// 10; any other host system gives an empty column.
		if (operatingSystem == 0 || operatingSystem == 10)		// Dos / Windows NT
		{
			if ((attributes & 0x10) != 0) returnvalue += "D"; else returnvalue += "-";
			if ((attributes & 0x08) != 0) returnvalue += "V"; else returnvalue += "-";
			if ((attributes & 0x01) != 0) returnvalue += "r"; else returnvalue += "-";
			if ((attributes & 0x20) != 0) returnvalue += "a"; else returnvalue += "-";
			if ((attributes & 0x04) != 0) returnvalue += "s"; else returnvalue += "-";
			if ((attributes & 0x02) != 0) returnvalue += "h"; else returnvalue += "-";
			if ((attributes & 0x04) != 0) returnvalue += "d"; else returnvalue += "-";
			
			if (operatingSystem == 10) {
				if ((attributes & 0x4000) != 0) returnvalue += "E"; else returnvalue += "-";
				if ((attributes & 0x2000) != 0) returnvalue += "n"; else returnvalue += "-";
				if ((attributes & 0x1000) != 0) returnvalue += "O"; else returnvalue += "-";
				if ((attributes & 0x0800) != 0) returnvalue += "C"; else returnvalue += "-";
				if ((attributes & 0x0400) != 0) returnvalue += "R"; else returnvalue += "-";
				if ((attributes & 0x0200) != 0) returnvalue += "S"; else returnvalue += "-";
				if ((attributes & 0x0100) != 0) returnvalue += "T"; else returnvalue += "-";
			}
		}
		return returnvalue;
	}
	#endregion
}
