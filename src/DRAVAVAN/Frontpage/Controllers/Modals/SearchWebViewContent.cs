/*
 * Holds the inspector-assigned parts of the search web view prefab: anchor points, visuals,
 * loader, search field and buttons. InitData runs the base setup and then passes this instance to
 * the controller it was given, so the controller can bind to these references.
 */
using UnityEngine;
using DRAVAVAN.Frontpage.Data;
using DRAVAVAN.Frontpage.Data.Constants;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Manager;
using DRAVAVAN.Frontpage.Util;
using DRAVAVAN.Frontpage.UI;
using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.User;

namespace DRAVAVAN.Frontpage.Controllers.Modals
{
	public class SearchWebViewContent : AbstractWebViewContent
	{		
		#region Transform
		[Header("Transform")]
		[SerializeField] public Transform TopAnchorMax;
		[SerializeField] public Transform TopAnchorMin;
		[SerializeField] public Transform BottomAnchorMax;
		[SerializeField] public Transform BottomAnchorMin;
		#endregion
		
		#region RectTransforms
		[Header("RectTransforms")]
		[SerializeField] public RectTransform Visuals;
		[SerializeField] public RectTransform Loader;
		#endregion
		
		#region GameObjects
		[SerializeField][Header("GameObjects")] public GameObject LoaderContainer;
		#endregion
		
		#region InputFields
		[SerializeField][Header("InputFields")] public FPInputField SearchInputField;
		#endregion
		
		#region Buttons
		[SerializeField][Header("Buttons")] public FPButton SearchBtn;
		[SerializeField] public FPButton CloseBtn;
		#endregion
		

		/// <summary>
		/// Precondition: _data must be a SearchWebViewController, because the `as` cast yields null
		/// for any other type or null input, and the call on it then throws. The base setup runs
		/// before the controller receives this instance.
		/// </summary>
		public override void InitData(object _data)
		{
			base.InitData(_data);
			
			var viewController = _data as SearchWebViewController;
			viewController.InitAfterPrefabLoaded(this);
		}
	}
}
