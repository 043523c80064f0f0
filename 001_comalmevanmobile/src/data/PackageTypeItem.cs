/*
 * Keeps a package type record as its raw text and persists that text unchanged. The constructor
 * does not fill PackageTypeID or Description.
 */
namespace com.almevan.mobile.data
{
    using System;

    /// <summary>
    /// Summary description for PackageTypeItem.
    /// </summary>
    public class PackageTypeItem : IPersistable
    {
        public static readonly Type type = typeof(PackageTypeItem);


        public string _text;

        public string PackageTypeID;
        public string Description;

        public PackageTypeItem(string text)
        {
            _text = text;
        }

    	public string getPersistenceString()
    	{
    		return _text;
    	}
    }
}
