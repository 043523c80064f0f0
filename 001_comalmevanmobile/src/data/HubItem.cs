/*
 * Keeps a hub record as its raw text and returns that text unchanged when persisting. The
 * constructor leaves hubID and description unset.
 */
using System;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// Summary description for HubItem.
    /// </summary>
    public class HubItem : IPersistable
    {
        public static readonly System.Type type = typeof (HubItem);

        public string _text;

        public string hubID;
        public string description;

        public HubItem(string text)
        {
            _text = text;
        }


    	public string getPersistenceString()
    	{
    		return _text;
    	}
    }
}
