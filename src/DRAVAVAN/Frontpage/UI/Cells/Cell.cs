/*
 * Base type for list cells: Create builds a new instance from an asset ID through AssetManager,
 * and SetContentPanel attaches it under a list's content transform.
 */
using Altetia.AssetManagement;
using Altetia.Core;
using UnityEngine;

namespace DRAVAVAN.Frontpage.UI.Cells
{
    public abstract class Cell : KMonoBehaviour
    {
        
        protected Cell()
        {
        }

        public override void Awake()
        {
            base.Awake();
        }

        #region Factory Functions
        public static Cell Create(string cellID)
        {
            return AssetManager.Instance.GetNewAssetComponent<Cell>(cellID);
        }
        #endregion

        /// <summary>
        /// Scale and local position are reset after SetParent because, by default, reparenting
        /// keeps the world transform.
        /// </summary>
        public void SetContentPanel(Transform contentPanel)
        {
            transform.SetParent(contentPanel);
            transform.localScale = Vector3.one;
            transform.localPosition = Vector3.zero;
        }
    }
}
