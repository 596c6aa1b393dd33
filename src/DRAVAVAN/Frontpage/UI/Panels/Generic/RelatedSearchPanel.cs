/*
 * Builds one search-topic cell for each guided-search entry of a content item and forwards a
 * tapped topic to an action supplied by the caller. Init caches the panel's RectTransform,
 * disposes the previous cells, then clones the prefab for each entry and parents the clones under
 * that transform. Each tap is tracked before the search term is passed on.
 */
#pragma warning disable 0219, 0414
using DG.Tweening;
using Altetia.UGUI.Controls;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Events;
using DRAVAVAN.Frontpage.UI.Cells.Search;
using DRAVAVAN.Frontpage.UI.Controls;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace DRAVAVAN.Frontpage.UI.Panels.Generic
{
	public class RelatedSearchPanel : Panel
	{
		#region Inspector
		
		[Header("TextMeshProUGUIs:")]
		[SerializeField] private TextMeshProUGUI m_HeaderLbl = null;
		[SerializeField] private TextMeshProUGUI m_SubHeaderLbl = null;

		[Header("Search Topic Prefabs")]
		[SerializeField] private RelatedSearchCell RelatedSearchCellPrefab = null;
		#endregion

		#region Properties
		public RectTransform RectTransform{get; private set;}
		#endregion

		#region Fields
		private List<RelatedSearchCell> searchCells = new List<RelatedSearchCell>();
		private Action<string> handleOnGuidedSearch = null;

		#endregion

		#region Methods
		public void Init(ContentDataVO dataVO, Action<string> handleGuidedSearch)
		{
			// Cached here because InitSearchTopics parents clones to it, so that method needs Init
			// to have run.
			RectTransform = GetComponent<RectTransform>();
			ClearCells();
			// ClearCells leaves the list null, so a fresh one is needed before cloning.
			searchCells = new List<RelatedSearchCell>();
			handleOnGuidedSearch = handleGuidedSearch;
				
			for (int i = 0; i < dataVO.GuidedSearchContent.Count; i++)
			{
				InitSearchTopics(dataVO.GuidedSearchContent[i].SearchTerm, dataVO.GuidedSearchContent[i].RewardValue);
			}
		}

		public void InitSearchTopics(string topic, int reward)
		{
			RelatedSearchCell newClone = UnityEngine.Object.Instantiate(RelatedSearchCellPrefab);
			newClone.Init(topic, reward);
			newClone.gameObject.SetActive(true);
			newClone.transform.SetParent(RectTransform);
			// SetParent keeps world position by default, so local position, rotation and scale are
			// reset to put the clone at the panel's origin at unit scale.
			newClone.transform.localPosition = Vector3.zero;
			newClone.transform.localEulerAngles = Vector3.zero;
			newClone.transform.localScale = Vector3.one;

			newClone.OnSearchRequested += HandleOnSearchRequested;

			searchCells.Add(newClone);
		}
		private void HandleOnSearchRequested(object sender, SearchRequestedEventArgs e)
		{
			Dictionary<string, string> trackingData = new Dictionary<string, string>();
			trackingData.Add("Location", "Guided Search - Article");
			DRAVAVAN.Frontpage.Data.Content.AppContent.Instance.TrackingManager.TrackEvent("SEARCH_CATCHALL", trackingData);

			handleOnGuidedSearch.Invoke(e.SearchTerm);
		}

		private void ClearCells()
		{
			if (searchCells != null)
			{
				for (int i = 0; i < searchCells.Count; i++)
				{
					// Unsubscribing before Dispose stops a disposed cell from reaching this panel.
					searchCells[i].OnSearchRequested -= HandleOnSearchRequested;
					searchCells[i].Dispose();
					searchCells[i] = null;
				}

				searchCells.Clear();
				searchCells = null;
			}
		}

		protected override void DisposeSelf()
		{
			ClearCells();
			handleOnGuidedSearch = null;

			base.DisposeSelf();
		}
		#endregion
	}
}
