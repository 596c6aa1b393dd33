/*
 * Declares one member, ToggleFocusLost, which every implementing cell must provide.
 */
using UnityEngine;

public interface IAbstractCell
{
	void ToggleFocusLost();
}
