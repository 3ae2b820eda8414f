using UnityEngine;

namespace TordeRel {

	/// <summary>
	/// Base of the bridge's joints and links.
	/// </summary>
	public class BridgeConstructionElement : MonoBehaviour {

		public bool					IsBuildingUIElement	= false;	///< true for the building UI's elements, which are not simulated

		public bool					IsSelected { get; private set; }

		protected BridgeController	_brCtrl;

		internal virtual void _OnSelect() {
			IsSelected = true;
		}

		internal virtual void _OnDeselect() {
			IsSelected = false;
		}

		/// A building-UI element's rigidbody is kinematic, so the physics step leaves it where it is.
		protected void _InitConstructionElement() {
			if (IsBuildingUIElement && rigidbody) {
				rigidbody.isKinematic = true;
			}
		}
	}
}
