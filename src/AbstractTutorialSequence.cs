/*
 * Base class for one step of a tutorial. By default a step reports itself as not complete, has no
 * header text, uses the localized "next" button copy, and returns no start or end sequence.
 */
using UnityEngine;
using DG.Tweening;

using DRAVAVAN.Frontpage.UI.Controls;
using DRAVAVAN.Frontpage.Data.Content;
using DRAVAVAN.Frontpage.Util;

public abstract class AbstractTutorialSequence 
{
	#region Member Variables
	[SerializeField]
	public RectTransform HeaderPosition;

	protected Sequence m_Sequence;
	#endregion

	#region Constructor
	protected AbstractTutorialSequence() { }
	#endregion

	#region Functions
	public virtual bool IsSequenceComplete()
	{
		return false;
	}

	public virtual string GetHeaderCopy()
	{
		return null;
	}

	public virtual string GetButtonCopy()
	{
		return AppContent.LocaleManagerInstance.GetCopy("CP_TUTORIAL_SEQUENCE_BUTTON_NEXT");
	}

	public virtual void Init()
	{
		
	}

	public virtual Sequence StartSequence()
	{
		return null;
	}

	public virtual Sequence EndSequence()
	{
		return null;
	}

	/// <summary>
	/// Killing and then nulling m_Sequence means a second call finds nothing to kill.
	/// </summary>
	public virtual void KillSequence()
	{
		if(m_Sequence != null)
		{
			m_Sequence.Kill();
			m_Sequence = null;
		}
	}
	#endregion
}
