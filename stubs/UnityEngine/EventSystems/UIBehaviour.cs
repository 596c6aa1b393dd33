// Stand-in for UnityEngine.EventSystems.UIBehaviour (engine UI): the base MonoBehaviour of the UI components.
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void OnDisable() { }

		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}
