/*
 * Contract for a location source that can be started and stopped, checked and prompted for
 * enablement, and asked about fake locations, fixes, coordinates, map data and address geocoding.
 */
using System;

namespace com.almevan.mobile
{
	public interface IGPS
	{
        bool start();
        void stop();
        bool isEnabled();
        int getEnabledStatus();
        void promptToEnable();
        bool allowFakeLocations();
        String getFakeLocationMessage();
        GPSFix getLastFix();
        double getLatitude();
        double getLongitude();
        void sendMapData();
        GPSFix getLastKnownLocation();
        double[] geoCode(String address);
	}
}
