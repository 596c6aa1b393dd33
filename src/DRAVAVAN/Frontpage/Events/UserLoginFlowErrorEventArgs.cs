/*
 * Event arguments that carry the list of server errors from the login flow; the list reference is
 * stored as passed, without a copy.
 */
using System;
using System.Collections.Generic;
using Altetia.Util;
using DRAVAVAN.Frontpage.Data;
using Altetia.Core;

namespace DRAVAVAN.Frontpage.Events
{
    public class UserLoginFlowErrorEventArgs : System.EventArgs
    {
		public List<ServerErrorVO> Errors;
        public UserLoginFlowErrorEventArgs(List<ServerErrorVO> _errors)
		{
			Errors = _errors;

		}
    }
}
