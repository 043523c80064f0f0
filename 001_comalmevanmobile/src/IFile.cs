/*
 * Abstraction of a file or directory that answers existence, size, permission, kind and time
 * queries, lists its files by a basename pattern and opens a read stream; an extension adds
 * getName.
 */
using System;
using System.IO;

namespace com.almevan.mobile
{
	public static class IFileExtensions
	{
		/// <summary>
		/// The file's name, without its folder.
		/// </summary>
		public static String getName(this IFile file)
		{
			// Path.GetFileName keeps only the text after the last directory separator, so a path
			// ending in a separator gives an empty string.
			return System.IO.Path.GetFileName(file.getAbsolutePath());
		}
	}

	public interface IFile
	{
        bool delete();
        bool exists();
        long length();
        String getBasename();
        String getAbsolutePath();
        String getAbsolutePath(bool bWithTrailingSeparatorIfDir);
        Char getDirectorySeparatorChar();
        bool canRead();
        bool canWrite();
        long modTime();
        bool isDirectory();
        IFile[] getFilesInDirectory(IRegularExpression basenameRegExp);
        FileStream getInputStream();
	}
}
