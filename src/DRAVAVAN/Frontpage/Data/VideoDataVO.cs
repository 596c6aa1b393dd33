/*
 * Maps one video record: ids, timestamps, text, category and keyword string lists, length,
 * transcript, thumbnails and reward data. After reading the keys, it picks FeedThumbnail from
 * SystemThumbnails according to the active asset mode. AssetManager.Instance must therefore be
 * ready before videos are deserialized.
 */
using System.Collections.Generic;
using Altetia;
using UnityEngine;
using Altetia.Data;
using Altetia.AssetManagement;

namespace DRAVAVAN.Frontpage.Data
{
	public class VideoDataVO : KAbstractDataVO
	{
		public string ID;
		public long CreationTimeStamp;
		public long ModificationTimeStamp;
		public string Name;
		public string Description;
		public List<string> Categories;
		public List<string> Keywords;
		public long Length;
		public string RSSVideoID;
		public string Transcript;
		public VideoThumbnailVO FeedThumbnail;
		public List<VideoThumbnailVO> SystemThumbnails;
		public RewardDataVO RewardData;

		#region Serialization

		public VideoDataVO() : base()
		{
			OptInSerialization();
		}
		
		public override void DeserializeProperties()
		{
			ID = Serialization.DeserializeElement<string>("id");
			// Both dates are divided by 1000 with integer division, which drops the remainder:
			// 1600000000500 becomes 1600000000.
			CreationTimeStamp = Serialization.DeserializeElement<long>("creationDate") / 1000L;
			ModificationTimeStamp = Serialization.DeserializeElement<long>("modificationDate") / 1000L;
			Name = Serialization.DeserializeElement<string>("name");
			Description = Serialization.DeserializeElement<string>("description");
			Categories = Serialization.DeserializeList<string>("category");
			Keywords = Serialization.DeserializeList<string>("keywords");
			Length = Serialization.DeserializeElement<long>("length");
			RSSVideoID = Serialization.DeserializeElement<string>("rssVideoId");
			Transcript = Serialization.DeserializeElement<string>("transcript");
			FeedThumbnail = Serialization.DeserializeElementVO<VideoThumbnailVO>("feedThumbnail");
			SystemThumbnails = Serialization.DeserializeListVO<VideoThumbnailVO>("systemThumbnails");
			RewardData = Serialization.DeserializeElementVO<RewardDataVO>("reward");

			// Initializing FeedThumbnail by selecting thumbnails based on resolution
			int indexCounter;
			// DeserializeListVO gives an empty list when "systemThumbnails" is missing.
			int totalThumbnails = SystemThumbnails.Count;
			// Starts from the first system thumbnail, or from a new empty VideoThumbnailVO when
			// the list has none.
			FeedThumbnail = (SystemThumbnails != null && SystemThumbnails.Count > 0) ? SystemThumbnails[0] : new VideoThumbnailVO();
			// Takes the first thumbnail in list order that fits the asset mode. At a multiplier of
			// 1 or less it needs a width of 700 or under; above 1 it needs a width over 700. With
			// multiplier 1 and widths 1280, 640, 320 it picks 640; with multiplier 2 and widths
			// 320, 1280 it picks 1280. If none fits, the first thumbnail stays.
			for(indexCounter = 0; indexCounter < totalThumbnails; indexCounter++)
			{
				VideoThumbnailVO tempThumbnail = SystemThumbnails[indexCounter];

				if(AssetManager.Instance.ActiveAssetModeVO.AssetMultiplier <= 1f  && tempThumbnail.Width <= 700)
				{
					FeedThumbnail = tempThumbnail;
					break;
				}
				else if(AssetManager.Instance.ActiveAssetModeVO.AssetMultiplier > 1f && tempThumbnail.Width > 700)
				{
					FeedThumbnail = tempThumbnail;
					break;
				}
			}
		}

		#endregion
	}
}
