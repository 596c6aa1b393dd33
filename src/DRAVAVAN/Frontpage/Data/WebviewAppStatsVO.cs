/*
 * Collects platform, app version, device model and operating system, and writes them under
 * camelCase keys.
 */
using UnityEngine;
using System;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data {
	public class WebviewAppStatsVO : KAbstractDataVO
	{
		public string Platform;
		public string AppVersion;
		public string DeviceModel;
		public string OperatingSystem;

		public WebviewAppStatsVO() 
		{
			OptInSerialization();
		}


		public override void SerializeProperties() 
		{
			Serialization.SerializeElement("platform", Platform);
			Serialization.SerializeElement("appVersion", AppVersion);
			Serialization.SerializeElement("deviceModel", DeviceModel);
			Serialization.SerializeElement("operatingSystem", OperatingSystem);
		}


		/// <summary>
		/// Reads nothing, so deserializing leaves all four fields unchanged.
		/// </summary>
		public override void DeserializeProperties() 
		{
			
		}
	}
}
