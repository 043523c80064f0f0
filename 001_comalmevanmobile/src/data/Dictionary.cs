/*
 * Keeps lookup data for a single private static instance: seven plain string lists (names,
 * addresses, cities, states, zips, dispatch zones, services) and two sorted integer-keyed tables
 * for label auth and alias. add splits a delimited block, newline-delimited by default, and
 * replaces that list's contents. clear empties one type, several types or all of them, and
 * getPersistenceString writes a plain list back out. debugPrint dumps a type to standard error,
 * and the type constants pick the store in each switch.
 */
namespace com.almevan.mobile.data
{
	using System;
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;

	public class Dictionary
	{
		// types, used as index into mapping table
		public const int NAME = 0;

		public const int ADDRESS = 1;

		public const int CITY = 2;

		public const int STATE = 3;

		public const int ZIP = 4;

		public const int DISPATCH_ZONE = 5;

		public const int SERVICE = 6;

		public const int LABEL_AUTH = 7;

		public const int LABEL_ALIAS = 8;

		public const int NUM_TYPES = 9;

		/// <summary>
		/// The constructor is private, so this field holds the only instance this class creates.
		/// </summary>
		private static Dictionary singleton = new Dictionary();

		private Vector vName;

		private Vector vAddress;

		private Vector vCity;

		private Vector vState;

		private Vector vZip;

		private Vector vDispatchZone;

		private Vector vService;

		private Dictionary.SparseArray aLabelAuth;
		private Dictionary.SparseArray aLabelAlias;

		public static string DEFAULT_DELIMITER
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return "\n";
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private Dictionary()
		{
			vName = new Vector();
			vAddress = new Vector();
			vCity = new Vector();
			vState = new Vector();
			vZip = new Vector();
			vDispatchZone = new Vector();
			vService = new Vector();
			aLabelAuth = new Dictionary.SparseArray();
			aLabelAlias = new Dictionary.SparseArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void add(int type, string values)
		{
			add(type, values, DEFAULT_DELIMITER);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void add(int type, string values, string delimiter)
		{
			// An unknown type does nothing. Label entries are lines of key=value pairs, loaded
			// into the sparse arrays with "=" as the separator.
			switch (type)
			{
				case NAME:
					add(vName, values, delimiter);
					break;

				case ADDRESS:
					add(vAddress, values, delimiter);
					break;

				case CITY:
					add(vCity, values, delimiter);
					break;

				case STATE:
					add(vState, values, delimiter);
					break;

				case ZIP:
					add(vZip, values, delimiter);
					break;

				case DISPATCH_ZONE:
					add(vDispatchZone, values, delimiter);
					break;

				case SERVICE:
					add(vService, values, delimiter);
					break;

				case LABEL_AUTH:
					aLabelAuth.load(values.split(delimiter), SparseArray.DEFAULT_DELIMITER);
					break;

				case LABEL_ALIAS:
					aLabelAlias.load(values.split(delimiter), SparseArray.DEFAULT_DELIMITER);
					break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void add(object dataStore, string values, string delimiter)
		{
			var dStore = (Vector)dataStore;
			var dstrings = values.split(delimiter);
			var length = dstrings.Length;

			// The list is emptied first, so each add replaces it; for example, "A\nB" with the
			// newline delimiter leaves the list as A, B.
			dStore.clear();
			for (int i = 0; i < length; i++)
			{
				dStore.add(dstrings[i]);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void clear(int type)
		{
			switch (type)
			{
				case NAME:
					vName.Clear();
					break;

				case ADDRESS:
					vAddress.Clear();
					break;

				case CITY:
					vCity.Clear();
					break;

				case STATE:
					vState.Clear();
					break;

				case ZIP:
					vZip.Clear();
					break;

				case DISPATCH_ZONE:
					vDispatchZone.Clear();
					break;

				case SERVICE:
					vService.Clear();
					break;

				case LABEL_AUTH:
					aLabelAuth.clear();
					break;

				case LABEL_ALIAS:
					aLabelAlias.clear();
					break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void clear(int[] types)
		{
			var length = types.Length;

			for (int i = 0; i < length; i++)
			{
				clear(types[i]);
			}
		}

		/// <summary>
		/// The values of one list, one per line, as add(type, values) takes them.
		/// </summary>
		public string getPersistenceString(int type)
		{
			// The array order matches the constants 0 to 6, so the type indexes its own list.
			// Types 7 and above (the label tables) give only the type line. Example: cities A and
			// B give "2\nA\nB", whose lines after the first are what add splits.
			Vector[] lists = { vName, vAddress, vCity, vState, vZip, vDispatchZone, vService };
			if (type >= lists.Length) return type + DEFAULT_DELIMITER;
			return type + DEFAULT_DELIMITER + string.Join(DEFAULT_DELIMITER, lists[type].ConvertAll(o => (string)o));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void clear()
		{
			clear(new[] { NAME, ADDRESS, CITY, STATE, ZIP, DISPATCH_ZONE, SERVICE, LABEL_AUTH, LABEL_ALIAS });
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void debugPrint(int type)
		{
			Vector v = null;

			switch (type)
			{
				case NAME:
					System.Console.Error.WriteLine("NAMES...");
					v = vName;
					break;

				case ADDRESS:
					System.Console.Error.WriteLine("ADDRESSES...");
					v = vAddress;
					break;

				case CITY:
					System.Console.Error.WriteLine("CITIES...");
					v = vCity;
					break;

				case STATE:
					System.Console.Error.WriteLine("STATES...");
					v = vState;
					break;

				case ZIP:
					System.Console.Error.WriteLine("ZIPS...");
					v = vZip;
					break;

				case DISPATCH_ZONE:
					System.Console.Error.WriteLine("DISPATCH ZONES...");
					v = vDispatchZone;
					break;

				case SERVICE:
					System.Console.Error.WriteLine("SERVICES...");
					v = vService;
					break;

				case LABEL_AUTH:
					System.Console.Error.WriteLine("LABEL AUTHORITIES...");
					break;

				case LABEL_ALIAS:
					System.Console.Error.WriteLine("LABEL ALIASES...");
					break;

				default:
					System.Console.Error.WriteLine("What are you looking for?");
					break;
			}

			// The label tables set no list, so they are printed whole instead; an unknown type
			// prints nothing after its heading line.
			if (v != null)
			{
				for (int i = 0; i < v.size(); i++)
				{
					System.Console.Error.WriteLine(v.get(i));
				}
			}
			else
			{
				switch (type)
				{
					case LABEL_AUTH:
						System.Console.Error.WriteLine(aLabelAuth.ToString());
						break;

					case LABEL_ALIAS:
						System.Console.Error.WriteLine(aLabelAlias.ToString());
						break;
				}
			}
		}

		/// <summary>
		/// An int-keyed map kept as two parallel arrays, with keys sorted ascending; each insert
		/// copies both into arrays one longer, and null arrays mean empty.
		/// </summary>
		private class SparseArray
		{
			public static readonly Type type = new RuntimeHandleClass(typeof(Dictionary.SparseArray));

			public int[] keys;

			public object[] values;

			public string delimiter;

			public static string DEFAULT_DELIMITER
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return "=";
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public SparseArray()
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public SparseArray(string[] data)
			{
				load(data, DEFAULT_DELIMITER);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public SparseArray(string[] data, string delimiter)
			{
				load(data, delimiter);
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void load(string[] data, string delimiter)
			{
				var ldelimiter = delimiter.Length;
				int key;
				string value;

				// Loading replaces earlier entries. Each entry is first split on the delimiter; if
				// that fails, the key is the text before the first delimiter and the value
				// everything after it. An entry with no delimiter or a non-numeric key, such as
				// "x=1", is reported on standard error and skipped.
				clear();
				foreach (var entry in data)
				{
					try
					{
						string[] tmp = entry.split(delimiter);
						key = int.Parse(tmp[0]);
						value = tmp[1];
					}
					catch (Exception e)
					{
						try
						{
							var i = entry.IndexOf(delimiter);
							key = int.Parse(entry.Substring(0, i));
							value = entry.Substring(i + ldelimiter);
						}
						catch (Exception ex2)
						{
							Console.Error.WriteLine("Unable to parse entry '" + entry + "'...");
							continue;

						}
					}

					// insert into the array
					setValue(key, value);
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			private void setValue(int key, object value)
			{
				var size = keys != null ? keys.Length : 0;
				int i;

				// Scans while the key is not below the stored one: an equal key replaces its value
				// and stops there, otherwise i ends at the insertion point.
				for (i = 0; i < size && key >= keys[i]; ++i)
				{
					if (key == keys[i])
					{
						values[i] = value;
						break;
					}
				}

				// The i == size test comes first so keys[i] is not read past the end. Example:
				// keys 2, 5, 9 and key 7 stop at i = 2, giving 2, 5, 7, 9; key 5 stops at i = 1 on
				// the match and inserts nothing.
				if (i == size || key != keys[i])
				{
					int[] tmpIntArr = new int[size + 1];
					object[] tmpObjArr = new object[size + 1];

					if (keys != null)
					{
						// Inserting at the front copies everything one place right; at the end,
						// everything stays in place; in between, the two halves are copied around
						// the gap.
						if (i == 0)
						{
							Array.Copy(keys, 0, tmpIntArr, 1, size);
							Array.Copy(values, 0, tmpObjArr, 1, size);
						}
						else if (i == size)
						{
							Array.Copy(keys, 0, tmpIntArr, 0, size);
							Array.Copy(values, 0, tmpObjArr, 0, size);
						}
						else
						{
							Array.Copy(keys, 0, tmpIntArr, 0, i);
							Array.Copy(values, 0, tmpObjArr, 0, i);

							Array.Copy(keys, i, tmpIntArr, i + 1, size - i);
							Array.Copy(values, i, tmpObjArr, i + 1, size - i);
						}
					}

					keys = tmpIntArr;
					values = tmpObjArr;

					keys[i] = key;
					values[i] = value;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void clear()
			{
				delimiter = null;
				keys = null;
				values = null;
			}
		}
	}
}
