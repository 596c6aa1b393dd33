using Altetia.Data;

namespace Altetia.AssetManagement
{
	/// <summary>
	/// One art resolution of the app. AssetMultiplier is 1 for 1X art and 2 for 2X art; the
	/// application picks the mode with the largest MinScreenWidth that the screen reaches.
	/// </summary>
	public class AssetModeVO : KAbstractDataVO
	{
		#region Public Vars
		public string Key;
		public float AssetMultiplier;
		/// <summary>
		/// Shorter screen side, in pixels, from which this mode applies.
		/// </summary>
		public int MinScreenWidth;
		#endregion

		#region Constructor
		public AssetModeVO() : base()
		{
			OptInSerialization();
		}
		#endregion

		#region Serialization Methods
		public override void SerializeProperties()
		{
			Serialization.SerializeElement("Key", Key);
			Serialization.SerializeElement("AssetMultiplier", AssetMultiplier);
			Serialization.SerializeElement("MinScreenWidth", MinScreenWidth);
		}

		public override void DeserializeProperties()
		{
			Key = Serialization.DeserializeElement<string>("Key");
			AssetMultiplier = Serialization.DeserializeElement<float>("AssetMultiplier");
			MinScreenWidth = Serialization.DeserializeElement<int>("MinScreenWidth");
		}
		#endregion
	}
}
