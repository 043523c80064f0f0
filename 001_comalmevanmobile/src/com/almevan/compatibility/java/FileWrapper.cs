/*
 * Implements IFile over a FileInfo that may name a file or a directory; directory questions go to
 * Directory with the same full path. IWrapper lets the FileInfo be swapped. The parameterless
 * constructor leaves it null until setWrappedObject is called, so other members need it set first.
 */
using System.IO;
using com.almevan.mobile;

namespace com.almevan.compatibility.java
{
    public class FileWrapper : IFile, IWrapper
    {
        private FileInfo fileInfo;

        public FileWrapper() { }
        public FileWrapper(FileInfo _fileInfo) { fileInfo = _fileInfo; }
        public FileWrapper(string filepath) { fileInfo = new FileInfo(filepath); }
        public FileWrapper(string dirpath, string filename) { fileInfo = new FileInfo(Path.Combine(dirpath, filename)); }
        public FileWrapper(string[] args) { createFromStringArray(args); }

        void createFromStringArray(string[] args) { fileInfo = new FileInfo(Path.Combine(args)); }
        public void setWrappedObject(object objectToWrap) { fileInfo = (FileInfo)objectToWrap; }
        public object getWrappedObject() { return fileInfo; }

        public bool delete()
        {
            // Directory.Delete without recursion removes only an empty directory and throws
            // otherwise. A path that is neither an existing file nor a directory returns false.
            if (isDirectory()) Directory.Delete(fileInfo.FullName);
            else if (fileInfo.Exists) fileInfo.Delete();
            else return false;
            return true;
        }
        public bool exists() { return fileInfo.Exists || isDirectory(); }
        /// <summary>
        /// Refresh reloads the cached FileInfo state, so a file written after the wrapper was made
        /// reports its current size; a missing file gives 0.
        /// </summary>
        public long length() { fileInfo.Refresh(); return fileInfo.Exists ? fileInfo.Length : 0; }
        public string getBasename() { return fileInfo.Name; }
        public string getAbsolutePath() { return fileInfo.FullName; }
        public string getAbsolutePath(bool bWithTrailingSeparatorIfDir)
        {
            string path = fileInfo.FullName;
            if (bWithTrailingSeparatorIfDir && isDirectory() && !path.EndsWith(Path.DirectorySeparatorChar.ToString())) path += Path.DirectorySeparatorChar;
            return path;
        }
        public char getDirectorySeparatorChar() { return Path.DirectorySeparatorChar; }
        /// <summary>
        /// Readable is taken to mean existing; no permission check is made.
        /// </summary>
        public bool canRead() { return exists(); }
        /// <summary>
        /// A missing file counts as writable.
        /// </summary>
        public bool canWrite() { return !fileInfo.Exists || !fileInfo.IsReadOnly; }
        /// <summary>
        /// Milliseconds since 1970 UTC, on the same scale as Date.getTime; Refresh makes it reflect
        /// the latest write.
        /// </summary>
        public long modTime() { fileInfo.Refresh(); return (fileInfo.LastWriteTimeUtc - Date.epoch).Ticks / Date.TICKS_PER_MILLISECOND; }
        public bool isDirectory() { return Directory.Exists(fileInfo.FullName); }
        public IFile[] getFilesInDirectory(IRegularExpression basenameRegExp)
        {
            var files = new System.Collections.Generic.List<IFile>();
            foreach (string path in Directory.GetFiles(fileInfo.FullName))
            {
                // A null pattern keeps every file; otherwise a non-null match on the bare file
                // name keeps it. Only files are listed, never subdirectories.
                if (basenameRegExp == null || basenameRegExp.match(Path.GetFileName(path)) != null) files.Add(new FileWrapper(path));
            }
            return files.ToArray();
        }
        /// <summary>
        /// The caller owns the returned stream and must close it.
        /// </summary>
        public FileStream getInputStream() { return fileInfo.OpenRead(); }
    }
}
