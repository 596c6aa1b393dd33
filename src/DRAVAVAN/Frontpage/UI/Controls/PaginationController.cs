/*
 * Row of pagination dots where one dot is coloured OnColor and the rest OffColor.
 * CreatePaginationDots loads one dot prefab per page, parents it here and keeps its Image and
 * component in two parallel lists. Next and Previous move the highlighted index with wrap-around.
 * Awake creates the lists, so it must run before any other call.
 */
using Altetia.AssetManagement;
using Altetia.Core;
using Altetia.UI;
using Altetia.Util;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DRAVAVAN.Frontpage.UI.Controls
{
	public class PaginationController : KMonoBehaviour
	{
		[SerializeField]
		private Sprite paginationDotSprite;
		[SerializeField]
		private Color OnColor;
		[SerializeField]
		private Color OffColor;
		private int currentIndex;

		List<Image>paginationImages;
		List<PaginationDot>paginationGOs;

		public PaginationController()
		{
		}

		public override void Awake()
		{
			paginationImages = new List<Image>();
			paginationGOs = new List<PaginationDot>();
		}

		public void DestroyPaginationDots(){
			for(int i = 0; i < paginationGOs.Count; ++i){
				GameObject.Destroy(paginationGOs[i].gameObject);
				paginationGOs[i] = null;
			}
			// Clears both lists together so images and dots stay paired by index.
			paginationGOs.Clear();
			paginationImages.Clear();
		}

		public void CreatePaginationDots(int amount, int startingIndex = 0){
			// Appends to any existing dots, so call DestroyPaginationDots first to replace a set.
			// startingIndex is not range-checked.
			currentIndex = startingIndex;
			for(int i = 0; i < amount; ++i){
				PaginationDot dot = AssetManager.Instance.GetNewAssetComponent<PaginationDot>("HomePanelTrendingNowPaginationDot.prefab");

				Image paginationDotImage = dot.gameObject.GetComponent<Image>();

				paginationImages.Add(paginationDotImage);
				paginationGOs.Add(dot);

				paginationDotImage.color = i == currentIndex ? OnColor : OffColor;

				dot.transform.SetParent(this.transform);
				dot.transform.localScale = Vector3.one;
				dot.transform.localPosition = Vector3.zero;
			}
		}

		public void Next(){
			TurnCurrentDotOff();

			IncrementCurrentDotIndex();

			TurnCurrentDotOn();
		}

		public void Previous(){
			TurnCurrentDotOff();

			DecrementCurrentDotIndex();

			TurnCurrentDotOn();
		}

		private void TurnCurrentDotOff(){
			paginationImages[currentIndex].color = OffColor;
		}

		private void TurnCurrentDotOn(){
			paginationImages[currentIndex].color = OnColor;
		}

		private void IncrementCurrentDotIndex(){
			// Wraps forward: with 4 dots, index 3 becomes (3+1) % 4 = 0. Next and Previous need at
			// least one dot.
			currentIndex = ++currentIndex % paginationImages.Count;
		}

		private void DecrementCurrentDotIndex(){
			// Wraps back: with 4 dots, index 0 becomes 3.
			currentIndex = currentIndex - 1 < 0 ? paginationImages.Count - 1 : --currentIndex;
		}

		protected override void DisposeSelf()
		{
			// Only drops the list references; the dot objects are not destroyed here.
			if(paginationImages != null){
				paginationImages.Clear();
				paginationImages = null;
			}

			if(paginationGOs != null){
				paginationGOs.Clear();
				paginationGOs = null;
			}

			base.DisposeSelf();
		}
	}
}
