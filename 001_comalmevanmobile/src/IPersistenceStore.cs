/*
 * Contract for a named record store that is opened with a mode and a key flag. Int and string
 * records are read by key with a default and written by key. The store can also be enumerated,
 * saved from a vector or from chosen dictionary items, cleared, closed or deleted.
 */
using System;

namespace com.almevan.mobile
{
	public interface IPersistenceStore
	{
        String getStoreName();
        bool supportsKeys();
        bool open(int mode, bool bUseKeys);
        bool close();
        com.almevan.compatibility.java.Enumeration getEnumeration();

        int readIntRecord(String key, int defaultValue);
        String readStringRecord(String key, String defaultValue);
        int writeIntRecord(String key, int record);
        int writeStringRecord(String key, String record);

        bool save(com.almevan.compatibility.java.Vector v);
        bool save(com.almevan.mobile.data.Dictionary d, int[] dictionaryItemsToSave, com.almevan.compatibility.java.Vector v);

        bool deleteAllRecords();
        bool delete();
	}
}
