using System;
using System.Collections.Generic;
using CoreGraphics;
using Foundation;
using UIKit;

using com.almevan.mobile.data;

namespace com.almevan.mobile.ios.ui
{
	/// <summary>
	/// A view whose content is set as its data.
	/// </summary>
	public interface VData<T>
	{
		T Data { get; set; }
	}

	/// <summary>
	/// The stop list's table: its rows are set as its data, and its source shows them.
	/// </summary>
	[Register ("StopListTableView")]
	public class StopListTableView : UITableView, VData<List<Object>>
	{
		private List<Object> data;

		public List<Object> Data
		{
			get { return data; }
			set
			{
				data = value;
				((EcTableViewSource)Source).setData (value);
				ReloadData ();
			}
		}
	}

	/// <summary>
	/// Stops by their distance from the last GPS fix, nearest first.
	/// </summary>
	public class SortByDistance : IComparer<Object>
	{
		private GPSFix fix = LandeVo.app.getDevice ().hasGPS () ? LandeVo.app.getDevice ().getGPS ().getLastFix () : null;

		public int Compare (Object a, Object b)
		{
			return distance ((StopItem)a).CompareTo (distance ((StopItem)b));
		}

		/// <summary>
		/// The distance in degrees; without a fix every stop is as near.
		/// </summary>
		private double distance (StopItem stop)
		{
			if (fix == null)
				return 0;
			double dLat = stop.latitude - fix.getLatitude (), dLong = stop.longitude - fix.getLongitude ();
			return Math.Sqrt (dLat * dLat + dLong * dLong);
		}
	}

	/// <summary>
	/// A wait shown over a screen, with its caption.
	/// </summary>
	public class EcProgressHUD : UIView
	{
		private UILabel caption = new UILabel ();

		public EcProgressHUD (CGRect frame) : base (frame)
		{
			AddSubview (caption);
			Hidden = true;
		}

		public void setCaption (String text)
		{
			caption.Text = text;
		}

		public void show ()
		{
			Hidden = false;
		}

		public void hide ()
		{
			Hidden = true;
		}
	}

	/// <summary>
	/// Runs screen work on the main thread.
	/// </summary>
	public static class BTDispatch
	{
		public static void dispatchUI (Action<Object> action, Object data)
		{
			UIApplication.SharedApplication.BeginInvokeOnMainThread (() => action (data));
		}
	}
}
