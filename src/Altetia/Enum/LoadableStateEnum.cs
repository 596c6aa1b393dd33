/*
 * Tracks load status. UNLOADED is value 0, so fields of this type default to it.
 */
using System;

namespace Altetia.Enum
{
	public enum LoadableStateEnum {
		UNLOADED,
		LOADING,
		LOADED,
		FAILED
	}
}
