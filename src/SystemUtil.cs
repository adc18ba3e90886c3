using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Paths, files and folders, the device the game runs on, random numbers and bounded arithmetic.
/// </summary>
public static class SystemUtil
{
	#region paths
	/// <summary>
	/// The parts joined with the platform's separator; a rooted part starts the path anew and empty
	/// parts are skipped.
	/// </summary>
	public static string combinePath(params string[] paths)
	{
		string result = string.Empty;
		foreach (string path in paths)
		{
			if (!string.IsNullOrEmpty(path))
				result = Path.Combine(result, path);
		}
		return result;
	}

	public static string currentDirPath()
	{
		return Directory.GetCurrentDirectory();
	}

	public static string dataPath()
	{
		return Application.dataPath;
	}

	public static string persistantDataPath()
	{
		return Application.persistentDataPath;
	}

	public static string streamingAssetsPath()
	{
		return Application.streamingAssetsPath;
	}

	/// <summary>
	/// The path of a file in the application archive: on Android a jar URL, elsewhere the path.
	/// </summary>
	public static string filePath(string path)
	{
		return isOnAndroidDevice() ? "jar:file://" + path : path;
	}

	/// <summary>
	/// Where a streaming asset is: a relative path is taken in the streaming-assets folder.
	/// </summary>
	private static string streamingAssetPath(string path)
	{
		return Path.IsPathRooted(path) ? path : combinePath(Application.streamingAssetsPath, path);
	}

	/// <summary>
	/// The URL that loads a streaming asset (for WWW); a path that is already a URL is kept.
	/// </summary>
	public static string ressourceFilePath(string path)
	{
		if (path.Contains("://"))
			return path;
		return "file://" + streamingAssetPath(path).Replace('\\', '/');
	}
	#endregion

	#region files and folders
	public static bool fileExists(string path)
	{
		return File.Exists(path);
	}

	public static bool dirExists(string path)
	{
		return Directory.Exists(path);
	}

	public static void createDir(string path)
	{
		Directory.CreateDirectory(path);
	}

	/// <summary>
	/// A missing folder is left as it is.
	/// </summary>
	public static void deleteDir(string path, bool recursive)
	{
		if (Directory.Exists(path))
			Directory.Delete(path, recursive);
	}

	public static void copyFile(string sourcePath, string destinationPath, bool overwrite)
	{
		File.Copy(sourcePath, destinationPath, overwrite);
	}

	public static bool streamingAssetFileExists(string path)
	{
		return File.Exists(streamingAssetPath(path));
	}

	public static bool streamingAssetDirExists(string path)
	{
		return Directory.Exists(streamingAssetPath(path));
	}

	/// <summary>
	/// The sub-folders of a folder by name, or null when the folder is missing.
	/// </summary>
	public static DirectoryInfo[] getAllDirNameFromPath(string path)
	{
		if (!Directory.Exists(path))
			return null;
		DirectoryInfo[] directories = new DirectoryInfo(path).GetDirectories();
		Array.Sort(directories, (a, b) => string.CompareOrdinal(a.Name, b.Name));
		return directories;
	}

	/// <summary>
	/// The files of a folder matching the pattern (those of its sub-folders too when recursive), by
	/// path, or null when the folder is missing.
	/// </summary>
	public static FileInfo[] getAllFilesNameFromPath(string path, string searchPattern = "*", bool recursive = false)
	{
		if (!Directory.Exists(path))
			return null;
		FileInfo[] files = new DirectoryInfo(path).GetFiles(searchPattern, recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
		Array.Sort(files, (a, b) => string.CompareOrdinal(a.FullName, b.FullName));
		return files;
	}

	/// <summary>
	/// The files at any depth of a streaming-assets folder, as ZipUtils lists those of an archive:
	/// by full path, or by path in the streaming-assets folder when getFullName is false, each one
	/// logged when logInfos. Empty when the folder is missing.
	/// </summary>
	public static FileInfo[] getAllFilesNameFromStreamingAssetsPath(string path, bool getFullName = true, bool logInfos = false)
	{
		FileInfo[] files = getAllFilesNameFromPath(streamingAssetPath(path), "*", true);
		if (files == null)
			return new FileInfo[0];
		if (!getFullName)
		{
			for (int i = 0; i < files.Length; i++)
				files[i] = new FileInfo(Path.GetRelativePath(Application.streamingAssetsPath, files[i].FullName));
		}
		if (logInfos)
		{
			foreach (FileInfo file in files)
				Debugger.Log("fileInfo.FullName=" + file.FullName);
		}
		return files;
	}
	#endregion

	#region device
	// This build runs on the desktop only: no Android nor other hand-held device.
	public static bool isOnAndroidDevice()
	{
		return false;
	}

	/// <summary>
	/// Whether the game runs on a hand-held device (phone or tablet).
	/// </summary>
	public static bool isOnHandheldDevice()
	{
		return false;
	}

	public static bool isOnDesktopDevice()
	{
		return true;
	}
	#endregion

	#region numbers
	/// <summary>
	/// A random whole number from min to max, both included.
	/// </summary>
	public static int randomRange(int min, int max)
	{
		return UnityEngine.Random.Range(min, max + 1);
	}

	/// <summary>
	/// A copy of the list in random order.
	/// </summary>
	public static List<T> shuffleList<T>(List<T> list)
	{
		List<T> result = new List<T>(list);
		for (int i = result.Count - 1; i > 0; i--)
		{
			int j = randomRange(0, i);
			T item = result[i];
			result[i] = result[j];
			result[j] = item;
		}
		return result;
	}

	/// <summary>
	/// a + b, held at the type's largest value instead of wrapping round.
	/// </summary>
	public static uint addConstraint(uint a, uint b)
	{
		return a > uint.MaxValue - b ? uint.MaxValue : a + b;
	}

	public static ulong addConstraint(ulong a, ulong b)
	{
		return a > ulong.MaxValue - b ? ulong.MaxValue : a + b;
	}

	/// <summary>
	/// a - b, held at 0 instead of wrapping round.
	/// </summary>
	public static uint subConstraint(uint a, uint b)
	{
		return a > b ? a - b : 0;
	}
	#endregion
}
