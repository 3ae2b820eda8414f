using System;
using System.Collections.Generic;
using UnityEngine;

namespace TordeRel {

	/// <summary>
	/// Holds the bridge's joints and the settings of its simulation, and builds its links.
	/// </summary>
	[AddComponentMenu("TordeRel/Bridge/Bridge/BridgeController")]
	public class BridgeController : SingletonMonoBehaviour<BridgeController> {

		// Members from the editor

		public float				zPlane					= 0;	///< z of the construction plane in the world
		public float				SpringForceDamping		= 5;	///< damping per relative joint velocity along a link
		public float				ConstantDragMaxVelocity	= 5;	///< speed above which the air drag stays constant
		public float				ConstantDragStrength	= 1;	///< air drag per mass and speed
		public float				WorldScaleFactor		= 1;	///< world units per unit of speed in the drag
		public int					CostsPerJoint			= 10;
		public AudioClip[]			collisionSounds			= new AudioClip[0];	///< played by name
		public bool					isSimulationRunning		= false;

		private List<BridgeJoint>	_joints					= new List<BridgeJoint>();

		public void RegisterJoint(BridgeJoint joint) {
			_joints.Add(joint);
		}

		public void UnregisterJoint(BridgeJoint joint) {
			_joints.Remove(joint);
		}

		public List<BridgeJoint> GetJoints() {
			return _joints;
		}

		/// World position to construction plane position.
		public Vector2 CoordPlane(Vector3 world) {
			return new Vector2(world.x, world.y);
		}

		/// Construction plane position to world position.
		public Vector3 CoordWorld(Vector2 plane) {
			return new Vector3(plane.x, plane.y, zPlane);
		}

		public Vector2 GetGravityAcceleration() {
			return CoordPlane(Physics.gravity);
		}

		public void PlayCollisionSound(BridgeJoint joint, string clipName) {
			AudioSource.PlayClipAtPoint(Array.Find(collisionSounds, c => c.name == clipName), joint.transform.position);
		}

		/// Builds a link between the joints at these plane positions; a registered joint there is reused, else a new one is made.
		public BridgeLink CreateLink(BridgeLinkType type, Vector2 from, Vector2 to) {
			BridgeLink link = new GameObject("BridgeLink").AddComponent<BridgeLink>();
			link.Init(type, _GetJointAt(from), _GetJointAt(to));
			link.GetJoint(0).AttachLink(link, 0);
			link.GetJoint(1).AttachLink(link, 1);
			return link;
		}

		private BridgeJoint _GetJointAt(Vector2 planePos) {
			BridgeJoint joint = _joints.Find(j => (j.GetOriginalPos() - planePos).magnitude < 0.01f);
			if (joint == null) {
				GameObject go = new GameObject("BridgeJoint");
				go.AddComponent<Collider>();
				go.AddComponent<Rigidbody>();
				go.transform.position = CoordWorld(planePos);
				joint = go.AddComponent<BridgeJoint>();
				joint.Init(planePos, false);
			}
			return joint;
		}
	}
}
