/*
 * A list row for the UI, holding its text parts, an integer and an object payload, a check state
 * and a value to sort by. Text formats the first six parts into a two-line entry, and getText
 * falls back to one line for shorter rows. IsChecked notifies bound views through PropertyChanged,
 * while restoreCheckStates and compareTo work on whole lists of rows.
 */
namespace com.almevan.mobile.data
{
	using System;
	using System.ComponentModel;
	using System.Runtime.CompilerServices;
	using com.almevan.compatibility.java;

	public class EcListItem : Comparable, INotifyPropertyChanged, com.almevan.mobile.uicommon.IListItem
	{
		public static readonly Type type = new RuntimeHandleClass(typeof(EcListItem));

		public const int COMPARE_TYPE_STRING = 0;

		public const int COMPARE_TYPE_DOUBLE = 1;

		public string[] text;

		public int intData;

		public object objData;

		public bool bChecked;

		public object compareValue;

		private global::System.ComponentModel.PropertyChangedEventHandler propertyChanged;
		
		/// <summary>
		/// Needs at least six text parts. Part 0 loses its line breaks and has tabs widened to four
		/// spaces; parts 2 to 4 follow on an indented line, part 1 joins them with a comma when
		/// present, and part 5 goes in brackets. Example: Acme, 1 Main, Town, ST, 12345, Z1 gives
		/// "Acme" then "    1 Main, Town ST 12345   (Z1)".
		/// </summary>
		public String Text {
			[MethodImpl(MethodImplOptions.NoInlining)]
			get {
				String listText;
				if (!text[2].Equals(""))
				{
					if (!text[1].Equals(""))
					{
						listText = text[0].Replace("\n", "").Replace("\t", "    ") + "\n    " + text[1] + ", " + text[2] + " " + text[3] + " " + text[4];

						if (!text[5].Equals(""))
						{
							listText += "   " + "(" + text[5] + ")";
						}
					}
					else
					{
						listText = text[0].Replace("\n", "").Replace("\t", "    ") + "\n    " + text[2] + " " + text[3] + " " + text[4];

						if (!text[5].Equals(""))
						{
							listText += "   " + "(" + text[5] + ")";
						}
					}
				}
				else
				{
					// With part 1 set and part 2 empty, part 0 is shown unchanged and no other
					// part is shown.
					if (!text[1].Equals(""))
					{
						// if there's no address in a stop, we wouldn't be able to see the barcode
						listText = text[0];
					}
					else
					{
						listText = text[0].Replace("\n", "").Replace("\t", "    ") + "\n    " + text[2] + " " + text[3] + " " + text[4];

						if (!text[5].Equals(""))
						{
							listText += "   " + "(" + text[5] + ")";
						}
					}
				}
				return listText;
			}
		}

		/// <summary>
		/// Each TextN property reads part N directly and throws when the row has fewer parts.
		/// </summary>
		public string Text0
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[0];
			}
		}

		public string Text1
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[1];
			}
		}

		public string Text2
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[2];
			}
		}

		public string Text3
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[3];
			}
		}

		public string Text4
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[4];
			}
		}

		public string Text5
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[5];
			}
		}

		public string Text6
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[6];
			}
		}

		public string Text7
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[7];
			}
		}

		public string Text8
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[8];
			}
		}

		public string Text9
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[9];
			}
		}

		public string Text10
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[10];
			}
		}

		public string Text11
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[11];
			}
		}

		public string Text12
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[12];
			}
		}

		public string Text13
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[13];
			}
		}

		public string Text14
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[14];
			}
		}

		public string Text15
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return text[15];
			}
		}

		public int IntData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return intData;
			}
		}

		public object ObjData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return objData;
			}
		}

		/// <summary>
		/// Set-only: the setter raises PropertyChanged for IsChecked so bound views refresh, and
		/// reads go through bChecked.
		/// </summary>
		public bool IsChecked
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				this.bChecked = value;
				OnPropertyChanged("IsChecked");

			}
		}

		public EcListItem This
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return this;
			}
		}

		/// <summary>
		/// Handlers are stored in the private delegate that OnPropertyChanged invokes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			add
			{
				propertyChanged += value;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			remove
			{
				propertyChanged -= value;
			}
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected EcListItem()
		{
		}

		public EcListItem(string text, int intData, object objData)
		{
			// Newline-separated text becomes one part per line.
			this.text = text.split("\n");
			this.intData = intData;
			this.objData = objData;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public EcListItem(string[] text, int intData, object objData)
		{
			this.text = text;
			this.intData = intData;
			this.objData = objData;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void clearText(bool bClearText0)
		{
			int i;

			// Passing false keeps part 0 and blanks the rest; the array keeps its length.
			if (bClearText0)
			{
				i = 0;
			}
			else
			{
				i = 1;
			}

			while (i < text.Length)
			{
				text[i] = "";
				i++;
			}
		}

		/// <summary>
		/// The text encoding list items are read and written with.
		/// </summary>
		public static System.Text.Encoding encoding = System.Text.Encoding.UTF8;

		/// <summary>
		/// A row of fewer than six text parts shows them on one line.
		/// </summary>
		public String getText()
		{
			// The length check keeps Text from indexing past the end of a short row, which would
			// throw.
			return text.Length < 6 ? String.Join(" ", text) : Text;
		}

		public void setChecked(bool bChecked)
		{
			IsChecked = bChecked;
		}

		public static void setEncoding()
		{
			// Resets the shared encoding to UTF-8, the value it starts with.
			encoding = System.Text.Encoding.UTF8;
		}

		/// <summary>
		/// Sets bChecked directly, so no change notification is raised; the array is matched to the
		/// list by position and needs at least as many entries as the list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void restoreCheckStates(Vector vEcListItems, bool[] aInitialCheckStates)
		{
			var size = vEcListItems.size();

			for (int i = 0; i < size; i++)
			{
				var item = (EcListItem)vEcListItems.get(i);

				item.bChecked = aInitialCheckStates[i];
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected void OnPropertyChanged(string name)
		{
			if (propertyChanged != null)
			{
				propertyChanged(this, new PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// Both rows need compareValue set to values comparable with each other, such as two
		/// strings or two doubles; otherwise the cast or CompareTo throws.
		/// </summary>
		public int compareTo(object o)
		{
			return ((IComparable)compareValue).CompareTo(((EcListItem)o).compareValue);
		}
	}
}
