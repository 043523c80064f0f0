using System;
using com.almevan.mobile.db;
using System.Runtime.CompilerServices;

#if __UNIFIED__
using Foundation;
#endif

namespace com.almevan.mobile.data
{
	public class Address
	{
		protected static IRegularExpression regExpName;
		protected static IRegularExpression regExpAddress;
		protected internal int namePointer;
		protected internal int addressPointer;
		protected internal int cityPointer;
		protected internal int statePointer;
		protected internal int zipPointer;
		protected internal int dispatchZonePointer;

		public string name;
		public string streetNumber;
		public string streetName;
		public string city;
		public string state;
		public string postalCode;
		public string country;
		public GPSFix geoCoords;
		public string address1 { get { return (streetNumber + " " + streetName).Trim(); } }
		public string zip { get { return postalCode; } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected Address()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Address(int namePointer, int addressPointer, int cityPointer, int statePointer, int zipPointer, int dispatchZonePointer)
		{
			this.namePointer = namePointer;
			this.addressPointer = addressPointer;
			this.cityPointer = cityPointer;
			this.statePointer = statePointer;
			this.zipPointer = zipPointer;
			this.dispatchZonePointer = dispatchZonePointer;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Address(string namePointer, string addressPointer, string cityPointer, string statePointer, string zipPointer, string dispatchZonePointer)
		{
			this.namePointer = EcDb.array2int(Convert.FromBase64String(namePointer));
			this.addressPointer = EcDb.array2int(Convert.FromBase64String(addressPointer));
			this.cityPointer = EcDb.array2int(Convert.FromBase64String(cityPointer));
			this.statePointer = EcDb.array2int(Convert.FromBase64String(statePointer));
			this.zipPointer = EcDb.array2int(Convert.FromBase64String(zipPointer));
			this.dispatchZonePointer = EcDb.array2int(Convert.FromBase64String(dispatchZonePointer));
		}
	}
}
