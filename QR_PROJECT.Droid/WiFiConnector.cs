/*
 * Joins or checks saved Wi-Fi networks on Android, and is registered as the Xamarin.Forms
 * dependency for IWifi. Both methods get the WifiManager from the application context and search
 * the configured networks by SSID, which the platform keeps wrapped in double quotes, so the
 * quoted form is built before comparing.
 */
using Android.Net.Wifi;
using QR_PROJECT.Helpers;
using System;
using System.Linq;
using Application = Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(QR_PROJECT.Droid.WiFiConnector))]

namespace QR_PROJECT.Droid
{
	public class WiFiConnector:IWifi
	{
		public void ConnectToWifi(string ssid, string password)
		{

			WifiManager wifiManager = (WifiManager)Application.Context.GetSystemService(Android.Content.Context.WifiService);
			var formattedSsid = string.Format("\"{0}\"", ssid);
			var formattedPassword = string.Format("\"{0}\"", password);

			WifiConfiguration wifiConfiguration = new WifiConfiguration();
			wifiConfiguration.Ssid = formattedSsid;
			wifiConfiguration.PreSharedKey = formattedPassword;

			wifiManager.AddNetwork(wifiConfiguration);

			// Looks up the network just added, first by the raw SSID and then by the quoted one;
			// if neither matches, it logs and returns without changing the connection.
			var config = wifiManager.ConfiguredNetworks.FirstOrDefault(n => n.Ssid == ssid);
			if (config == null)
			{
				config = wifiManager.ConfiguredNetworks.FirstOrDefault(n => n.Ssid == formattedSsid);
				if (config == null)
				{
					Console.WriteLine($"Cannot connect to network: {ssid}");
					return;
				}
			}
			wifiManager.Disconnect();
			wifiManager.EnableNetwork(config.NetworkId, true);

		}
		public bool VerifyWiFi(string ssid)
		{
			WifiManager wifiManager = (WifiManager)Application.Context.GetSystemService(Android.Content.Context.WifiService);
			var formattedSsid = string.Format("\"{0}\"", ssid);
			var connectWifi = wifiManager.ConfiguredNetworks.FirstOrDefault(n => n.Ssid == formattedSsid);
			if (connectWifi == null)
			{
				return false;
			}
			else
			{
				return true;
			}
		}
	}
}
