using System.IO;
using com.almevan.mobile;

namespace com.almevan.compatibility.java
{
    /// <summary>
    /// IFile over a FileInfo. setWrappedObject replaces the wrapped object as required by IWrapper.
    /// </summary>
    public class FileWrapper : IFile, IWrapper
    {
        private FileInfo fileInfo;

        public FileWrapper() { }
        public FileWrapper(FileInfo _fileInfo) { }
        public FileWrapper(string filepath) { }
        public FileWrapper(string dirpath, string filename) { }
        /// <summary>
        /// Path parts are given as an array in the same way as the string constructors.
        /// </summary>
        public FileWrapper(string[] args) { }

        void createFromStringArray(string[] args) { }
        public void setWrappedObject(object objectToWrap) { }
    }
}
