using Altetia.Core;
using Altetia.AssetManagement;
using UnityEngine;
using DG.Tweening;
using Altetia.Util;

namespace DRAVAVAN.Frontpage.UI.Panels
{
    /// <summary>
    /// Base for every panel. It caches an optional CanvasGroup that controls raycast blocking and
    /// tweens.
    /// </summary>
    public abstract class Panel : KMonoBehaviour
    {
		//=============================================================================
		// PROTECTED ACCESSORS
		//=============================================================================

		protected CanvasGroup m_uiCanvasGroup;
		/// <summary>
		/// Cached in Awake so later calls skip both the component lookup and Unity's null
		/// comparison.
		/// </summary>
		protected bool m_bCanvasGroupExists;

		/*===========================================================================
		MONOBEHAVIOUR METHODS
		=============================================================================*/

		public override void Awake()
		{
			// Subclasses that override Awake must call this, or the CanvasGroup fields stay unset.
			base.Awake();
			// Only this object's own CanvasGroup is read. A group on a child is not picked up.
			m_uiCanvasGroup = this.transform.GetComponent<CanvasGroup>();
			m_bCanvasGroupExists = m_uiCanvasGroup != null;
		}

		/*===========================================================================
		PUBLIC METHODS
		=============================================================================*/

		/// <summary>
		/// Gets the preloaded panel from the AssetManager and returns it as type Panel
		/// so that it can be customized for our pourpose by the caller function.
		/// </summary>
		/// <returns>A new Panel instance that was preloaded or created at runtime by the AssetManager</returns>
		/// <param name="panelID">Panel name.prefab</param>
		public static Panel Create(string panelID)
        {
            // Returns the prefab's Panel component. Callers cast it to the concrete panel type
            // they expect.
            return AssetManager.Instance.GetNewAssetComponent<Panel>(panelID);
        }

		/// <summary>
		/// Sets this panel to the desired content panel by transform and sets it local scale
		/// and position to the default prefab settings
		/// </summary>
		/// <param name="contentPanel">Transform object to set as the parent for the panel.</param>
		public void SetContentPanel(Transform contentPanel)
        {
            // Local scale and position are reset after reparenting, so the panel sits at the
            // origin of the new parent at unit scale.
            this.transform.SetParent(contentPanel);
            this.transform.localScale = Vector3.one;
            this.transform.localPosition = Vector3.zero;
        }

		/// <summary>
		/// Disables the panels interaction to allow underlying panels 
		/// to be interacted with @example bottom nav bar btns
		/// </summary>
		public void DisablePanelInteraction()
		{
			// Without a CanvasGroup this does nothing and the panel keeps its default raycast
			// behaviour.
			if(m_bCanvasGroupExists)
				m_uiCanvasGroup.blocksRaycasts = false;
		}

		/// <summary>
		/// Enables the panels interaction to disallow underlying panels
		/// from being interacted with @example home screens bottom nav bar btns
		/// </summary>
		public void EnablePanelInteraction()
		{
			// Without a CanvasGroup this does nothing as well.
			if(m_bCanvasGroupExists)
				m_uiCanvasGroup.blocksRaycasts = true;
		}

		/// <summary>
		/// Disposes the self.
		/// </summary>
		protected override void DisposeSelf ()
		{
			// Stops tweens on the CanvasGroup, such as fades, so none keeps running on an object
			// being torn down.
			if (m_bCanvasGroupExists)
			{
				m_uiCanvasGroup.DOKill();
			}
			base.DisposeSelf ();
		}
    }
}
