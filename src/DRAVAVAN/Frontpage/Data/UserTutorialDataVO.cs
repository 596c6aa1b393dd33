/*
 * Records which tutorial steps the user has completed. The flags are written and read under keys
 * identical to the field names, so a saved object round-trips through SerializeProperties and
 * DeserializeProperties. ResetTutorial clears the per-step flags.
 */
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data {
	public class UserTutorialDataVO : KAbstractDataVO
	{
		public bool IsCompleteCategory;
		public bool IsCompleteClaimReward;
		public bool IsCompleteSearchTopics;
		public bool IsCompleteTopHUD;
		public bool IsCompleteBottomHUD;
		public bool IsCompleteCalendar;
		public bool IsTutorialComplete;

		public UserTutorialDataVO() 
		{
			OptInSerialization();
		}


		/// <summary>
		/// This class's fields are written first, then the base class adds its own properties.
		/// </summary>
		public override void SerializeProperties() 
		{
			Serialization.SerializeElement("IsCompleteCategory", IsCompleteCategory);
			Serialization.SerializeElement("IsCompleteClaimReward", IsCompleteClaimReward);
			Serialization.SerializeElement("IsCompleteSearchTopics", IsCompleteSearchTopics);
			Serialization.SerializeElement("IsCompleteTopHUD", IsCompleteTopHUD);
			Serialization.SerializeElement("IsCompleteBottomHUD", IsCompleteBottomHUD);
			Serialization.SerializeElement("IsCompleteCalendar", IsCompleteCalendar);
			Serialization.SerializeElement("IsTutorialComplete", IsTutorialComplete);

			base.SerializeProperties();
		}


		/// <summary>
		/// Keys must match those in SerializeProperties; renaming only one side breaks the round
		/// trip.
		/// </summary>
		public override void DeserializeProperties() 
		{
			IsCompleteCategory = Serialization.DeserializeElement<bool>("IsCompleteCategory");
			IsCompleteClaimReward = Serialization.DeserializeElement<bool>("IsCompleteClaimReward");
			IsCompleteSearchTopics = Serialization.DeserializeElement<bool>("IsCompleteSearchTopics");
			IsCompleteTopHUD = Serialization.DeserializeElement<bool>("IsCompleteTopHUD");
			IsCompleteBottomHUD = Serialization.DeserializeElement<bool>("IsCompleteBottomHUD");
			IsCompleteCalendar = Serialization.DeserializeElement<bool>("IsCompleteCalendar");
			IsTutorialComplete = Serialization.DeserializeElement<bool>("IsTutorialComplete");

			base.DeserializeProperties();
		}


		/// <summary>
		/// Clears the six step flags but leaves IsTutorialComplete as it was.
		/// </summary>
		public void ResetTutorial() 
		{
			IsCompleteCategory = false;
			IsCompleteClaimReward = false;
			IsCompleteSearchTopics = false;
			IsCompleteTopHUD = false;
			IsCompleteBottomHUD = false;
			IsCompleteCalendar = false;
		}
	}
}
