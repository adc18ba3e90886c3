using System.IO;

/// <summary>
/// Thrown when a file would be written over an existing one without leave to replace it.
/// </summary>
public class FileExistsException : IOException
{
	public FileExistsException(string message)
		: base(message)
	{
	}
}
