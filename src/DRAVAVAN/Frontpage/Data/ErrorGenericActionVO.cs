/*
 * Carries a button label key and the Action to run for that button; both are set once in the
 * constructor.
 */
using System;
using UnityEngine;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data 
{
	public class ErrorGenericActionVO : KAbstractDataVO
	{
		public Action BtnAction;
		public string BtnCopyKey;

		public ErrorGenericActionVO(string _btnCopyKey, Action _btnAction)
		{
			this.BtnCopyKey = _btnCopyKey;
			this.BtnAction = _btnAction;
		}
	}
}
