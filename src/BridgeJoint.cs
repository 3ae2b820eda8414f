using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

using TordeRel;

/// <summary>
/// Public API for bridge joints.
/// </summary>
[AddComponentMenu("TordeRel/Bridge/Bridge/BridgeJoint")]
public class BridgeJoint : BridgeConstructionElement {

	// Members from the editor

	public bool						Grounded			= false;	///< when true, link is fixed and can not break
	public bool				ConcreteBase = false; ///< set to true, when model has concrete foundation (mass is not re-calculated in play mode)

	// Not exposed to editor

	private float					_massSum			= 0;	///< should be re-calculated (ht) when links are added/removed
	private Vector2					_planePos;				///< bridge position in construction plane
	protected bool					_IsInit				= false;///< when external functions are called during level loading (e.g. GoToInitialPosition) we would get NPE otherwise.

	// Reference (weak) to all connected links
	// jointID: ID of this joint (0 or 1) in link
	class _LinkData {
		public WeakReference	link;
		public int		jointID;
	}
	List<_LinkData>					_brLinks = new List<_LinkData>();

	////////

	/// Initialize component.
	/// The position should be specified in the construction plane.
	/// The Transform component of the game object will be overwritten with this position.
	public void Init (Vector2 planePos, bool isBuildingUI) {

		IsBuildingUIElement 	= isBuildingUI;
		_planePos				= planePos;

		if (isBuildingUI) {
			// Disable collider when in model building mode
			collider.enabled = false;
		}
		
		if (rigidbody) {
			rigidbody.useGravity = false;
		}

		// Control / manager interface
		_brCtrl.RegisterJoint(this);

		_IsInit = true;
	}


	void Awake() {

		_IsInit = false;

		_brCtrl = SingletonMonoBehaviour<BridgeController>.Instance;
	}
	
	

	/// Returns joint mass
	public float GetMass() {
		return _massSum;
	}

	/// Set joint mass
	// Note: _massSum may be larger than physical mass, because joints may have additional load assigned to them for dynamic calculation.
	protected void SetMass(float m) {

		// _massSum is the value used for gravity and drag in _ComputeForce, so it can exceed the
		// rigidbody's physical mass.
		if (m > 0) {
			_massSum		= m;

			if (rigidbody) {
				rigidbody.mass = _massSum;
			}

		} else {
			// Zero or negative totals store 0 as the joint mass, but the rigidbody keeps mass 1,
			// so it is never given a non-positive mass.
			_massSum		= 0;

			if (rigidbody) {
				rigidbody.mass = 1;
			}
		}
	}

	/// Sets the grounded state of the joint.
	/// @param b		If true, joint will be fixed in space and the links will be stress-computed.  
	public void SetGrounded(bool b) {

		// Returning early on no change avoids destroying or adding rigidbodies twice.
		if (Grounded == b) {
			return; // Nothing to do
		}

		Grounded = b;

		// Change dependencies

		_ChangeGroundedStateDependencies(gameObject, b);

		// The parent holds the half-anchor sprite, which must switch grounded state together with
		// the joint.
		if (gameObject.transform.parent) {
			// Apply to the "half anchor sprite" as well
			_ChangeGroundedStateDependencies(gameObject.transform.parent.gameObject, b);
		}
	}

	private static void _ChangeGroundedStateDependencies(GameObject obj, bool b) {
		if (b) {
			// A grounded joint loses its collider and rigidbody and is held fixed in space.
			// Ungrounding adds a gravity-free rigidbody again, because gravity is added manually
			// in _ComputeForce.
			obj.collider.enabled		= false;
			Destroy(obj.rigidbody);
		} else {
			obj.collider.enabled		= true;


			if (!obj.rigidbody) {
				obj.AddComponent("Rigidbody");
				obj.rigidbody.useGravity	= false;
			}
		}
	}


	
	/// Call it after instantiating a link, referencing this joint.
	/// Adds the new link to the joint's list of links and updates the mass.
	/// Is called by bridge controller
	public void AttachLink(BridgeLink link, int jointID) {

		_LinkData l		= new _LinkData();
		l.link			= new WeakReference(link);
		l.jointID		= jointID;

		// Add link to beginning of the list, so when bridge is completely destroyed, the link with the larger index is destroyed first
		_brLinks.Insert(0, l);
		// Each link's mass is split evenly between its two joints, so a joint carries half of
		// every attached link. Example: links of 4 and 6 give 2 + 3 = 5.
		SetMass(GetMass() + link.Mass*0.5f );
	}

	/// Call it when destroying a link attached to this joint.
	/// Cleans up link-joint-connection data and calls notifications
	public void DetachLink(BridgeLink link) {

		// Remove link from joint

		_LinkData ld		= _brLinks.SingleOrDefault(x => x.link.Target as BridgeLink == link);

		// Detaching an unknown link leaves the mass and the link list unchanged.
		if (ld == null) {
			Debug.LogWarning("Tried to detach unknown link from joint");
			return;
		}

		_brLinks.Remove(ld);
		// Undoes the half-mass added in AttachLink. Float rounding can leave a tiny residue, and a
		// total at or below zero is clamped to 0 by SetMass.
		SetMass(GetMass() - link.Mass*0.5f);

		// Destroy if not used anymore and not grounded
		if (_brLinks.Count == 0 && !Grounded) {
			DestroyMyself();
		}
	}

	/// Destroys the joint, together with all of its child objects (e.g. "half" joints), 
	/// but not the links (they are handled by the bridge controller)
	public void DestroyMyself() {
		Destroy(gameObject);
		// _OnDestroy runs here and again from OnDestroy, and the null check on _brCtrl keeps the
		// joint from being unregistered twice.
		_OnDestroy();
	}

	/// Returns the current position (read from the transform in game world).
	public Vector2 GetCurrentPos() {
		return _brCtrl.CoordPlane(transform.position);
	}

	/// Returns the original position (read from the initial save data).
	public Vector2 GetOriginalPos() {
		return _planePos;
	}

	/// Handle selection events for child objects. 
	internal override void _OnSelect() {
		// Inherited from base class
		base._OnSelect();
		
		// Cascade to child objects
		for (int i = 0; i < transform.childCount; ++i) {
			
			GameObject child = transform.GetChild(i).gameObject; 
			BridgeConstructionElement elem = child.GetComponent<BridgeConstructionElement>();
			if (elem) {
				elem._OnSelect();
			}
		}
	}
	
	/// Handle deselection events for child objects.
	internal override void _OnDeselect() {
		// Inherited from base class
		base._OnDeselect();
		
		// Cascade to child objects
		for (int i = 0; i < transform.childCount; ++i) {
			
			GameObject child = transform.GetChild(i).gameObject; 
			BridgeConstructionElement elem = child.GetComponent<BridgeConstructionElement>();
			if (elem) {
				elem._OnDeselect();
			}
		}
	}

	/// Returns the list of links associated with this joint.
	/// Only returns links which still exist.
	public List<BridgeLink> GetLinks() {

		List<BridgeLink> r		= new List<BridgeLink>() ;
		
		foreach (_LinkData l in _brLinks) {

			// The targets are weak references, so links that have already been collected are
			// skipped.
			if (l.link.Target != null) {
				// Need to check for null, because some weak references may be invalid
				r.Add(l.link.Target as BridgeLink);
			}
		}
		
		return r;
	}

	/// Resets the bridge to the original position (as stored in level data).
	/// Used e.g. when the editor is switched to building mode.
	public void GoToInitialPosition() {

		transform.localPosition = _brCtrl.CoordWorld(GetOriginalPos());

		// A kinematic body (building UI) keeps its velocity untouched.
		if (rigidbody && !rigidbody.isKinematic) {
			// Note: isKinematic=true is used for building UI

			rigidbody.velocity = new Vector3(0,0,0);
		}

	}


	/// Returns the velocity of the joint in 2D.
	/// Convenience function.
	public Vector2 GetVelocity() {

		// Grounded joints have no rigidbody, so reading its velocity here would fail.
		if (Grounded) {
			// not physically correct, but practically correct
			return new Vector2(0,0);
		}

		return _brCtrl.CoordPlane(rigidbody.velocity);
	}
	
	/// Compute the force on the join from all links.
	/// Is member of joints, because it has to sum up contributions for multiple links.
	protected Vector2 _ComputeForce() {
	
		Vector2 r		= new Vector2(0,0);

		// Grounded joints have no rigidbody and are fixed in space, so no forces are accumulated
		// for them.
		if (Grounded) {
			return r;
		}

		Vector2 jVel	= GetVelocity();

		foreach (_LinkData l in _brLinks) {

			BridgeLink link = l.link.Target as BridgeLink;
			if (link == null || link.IsBroken()) {
				continue;
			}

			Vector2 force			= link.ComputeForce(this);
			// jointID is this joint's slot in the link, so the other end is the opposite index: 0
			// gives 1, and 1 gives 0.
			Vector2 otherJVel		= link.GetJoint(l.jointID == 0 ? 1 : 0).GetVelocity();

			Vector2 jointVelRel		= jVel - otherJVel;

			var damping				= jointVelRel * _brCtrl.SpringForceDamping;

			// Damping is subtracted only when it points against the link force (negative dot
			// product). When the two agree, the link force is applied alone.
			var dampingDotForce		= Vector2.Dot(damping, force);
			if (dampingDotForce < 0) {
				r		-= damping;
			}

			r			+= force;
		}

		// Air drag
		if (rigidbody) {

			// Drag is not compatible with simulation, so calculate the drag as a constant force:
			
			// F = -b*v / (|v|*|v| + 1)
			
			// assuming that |v| is constant in time.
			
			float max				= _brCtrl.ConstantDragMaxVelocity;
			// Speed is taken in unscaled units and capped at ConstantDragMaxVelocity, so drag
			// grows linearly up to the cap and then stays constant. Example: max 5 and speed 10
			// scale v by 0.5.
			var v					= rigidbody.velocity / _brCtrl.WorldScaleFactor;
			float len				= v.magnitude;
			Vector3 v_c;
			if (len > max) {
				v_c					= v * (max / len);
			} else {
				v_c					= v;
			}

			// Drag scales with _massSum, like gravity, and WorldScaleFactor converts the force
			// back into world units before it is projected to the plane.
			Vector2 constDragForce	= _brCtrl.CoordPlane(-v_c * _massSum * _brCtrl.ConstantDragStrength * _brCtrl.WorldScaleFactor);
			r						+= constDragForce;
		}


		// Add gravity
		r		+= _brCtrl.GetGravityAcceleration() * _massSum;

		// Done
		return r;
	}

	/// Simulate interaction with ground
	// (makes object stay on screen)
	private void _RemoveVectorDirection(ref Vector2 v, Vector2 dir) {
		Vector2 ndir = dir.normalized;
		float pr		= Vector2.Dot(ndir, v);
		// Only the component pointing along dir is removed, and opposite motion is kept. Example:
		// v=(1,2), dir=(0,1) gives (1,0).
		if (pr > 0) {
			v			= v - pr * ndir;
		}
	}

	
	/// Calls BridgeConstructionElement::_InitConstructionElement 
	/// and Init, if not done yet (assuming that no arguments are needed.
	void Start () {
		
		_InitConstructionElement();

		// Joints created without an Init call take their current transform position as the
		// original position.
		if (!_IsInit) {
			Init(GetCurrentPos(), false);
		}
	
	}
	
	/// Update is called once per frame
	void Update () {

	}
	
	/// Forces the bridge joint position into the plane defined by the controller.
	///
	/// NOTE: Does not have any effect when the position is changed due to forces.
	void _ProjectToConstructionPlane() {
			
		// A round trip through plane coordinates forces Z onto the plane.
		transform.localPosition			= _brCtrl.CoordWorld(_brCtrl.CoordPlane(transform.localPosition)); // round trip keeps it in Z=zPlane
		
	}

	/// Facility to add a force to the joint. The force is specified in world space. 
	public void AddForce_world(Vector3 forceWorld) {

		if (rigidbody) {
			rigidbody.AddForce(forceWorld);
		}
	}

	/// Facility to add a force to the joint. The force is specified in construction plane space. 
	public void AddForce_plane(Vector2 forcePlane) {

		if (rigidbody) {
			rigidbody.AddForce(_brCtrl.CoordWorld(forcePlane));
		}
	}

	/// Applies the computed link forces and other forces to the joint.
	void FixedUpdate () {

		// Physics update: comput forces and add acceleration
		if (rigidbody && _brCtrl.isSimulationRunning) {
			var totalForce			= _ComputeForce();
			AddForce_plane(totalForce);
			// Clears the Z velocity after each step so the joint stays in the construction plane.
			rigidbody.velocity		= new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, 0);
		}
	}

	void _OnDestroy() {

		if (_brCtrl != null) {
			_brCtrl.UnregisterJoint(this);
		}
		_brCtrl = null;
	}
	
	void OnDestroy() {
		_OnDestroy();
	}
	
	/// <summary>
	/// Grounded joints cost nothing to place.
	/// </summary>
	internal int GetCosts() {
		
		if (Grounded) {
			return 0;	
		}
		
		return _brCtrl.CostsPerJoint;
	}
	
	void OnCollisionEnter() {
		SingletonMonoBehaviour<BridgeController>.Instance.PlayCollisionSound(this,"JointCollision");
	}
}
