using UnityEngine;
using UnityEngine.UI;
using Altetia.AssetManagement;

namespace Altetia.UI.Startup
{
	/// <summary>
	/// Fits the UI canvas's scaler to the art the platform loads. 2X art has twice the pixels per
	/// unit of the 1X art the layouts were made with, so it shows at the same size.
	/// </summary>
	public class CanvasScalerPlatformSwapper : MonoBehaviour
	{
		#region Variables
		private float m_OriginalPixelsPerUnit = 100f;
		#endregion

		#region Accessors / Mutator
		/// <summary>
		/// Pixels per unit of the 1X art.
		/// </summary>
		public float OriginalPixelsPerUnit
		{
			get { return m_OriginalPixelsPerUnit; }
			set { m_OriginalPixelsPerUnit = value; }
		}
		#endregion

		#region Functions
		/// <summary>
		/// Applies at once, so the canvas reads right on the very next line of startup.
		/// </summary>
		public void AdjustScaling()
		{
			CanvasScaler scaler = GetComponent<CanvasScaler>();
			if (scaler == null)
			{
				scaler = gameObject.AddComponent<CanvasScaler>();
			}

			// Before an asset mode is chosen the art counts as 1X.
			float assetMultiplier = AssetManager.Instance.ActiveAssetModeVO != null ? AssetManager.Instance.AssetMultiplier : 1f;
			scaler.referencePixelsPerUnit = m_OriginalPixelsPerUnit * assetMultiplier;
		}
		#endregion
	}
}
