using System;
using UnityEngine;

namespace TordeRel {

	/// <summary>
	/// A link of the bridge: a spring between two joints, which breaks when stretched or squeezed too far.
	/// </summary>
	[AddComponentMenu("TordeRel/Bridge/Bridge/BridgeLink")]
	public class BridgeLink : BridgeConstructionElement {

		/// Mass, stiffness and breaking strain of each link type, in the order of BridgeLinkType.
		private static readonly float[,]	_TypeProperties = {
			{ 1,	500,	0.05f },	// eWood
			{ 2,	2000,	0.05f },	// eSteel
			{ 0.5f,	1000,	0.1f },		// eCable
			{ 4,	4000,	0.02f },	// eConcrete
		};

		public BridgeLinkType	LinkType { get; private set; }

		private BridgeJoint[]	_joints;
		private float			_restLength;
		private bool			_isBroken		= false;

		void Awake() {
			_brCtrl = SingletonMonoBehaviour<BridgeController>.Instance;
		}

		/// Is called by bridge controller; the rest length is the distance of the joints' original positions.
		internal void Init(BridgeLinkType type, BridgeJoint joint0, BridgeJoint joint1) {
			LinkType		= type;
			_joints			= new BridgeJoint[] { joint0, joint1 };
			_restLength		= (joint1.GetOriginalPos() - joint0.GetOriginalPos()).magnitude;
		}

		public float Mass {
			get { return _TypeProperties[(int)LinkType, 0]; }
		}

		public bool IsBroken() {
			return _isBroken;
		}

		/// Makes a broken link whole again, when the editor goes back to building.
		public void Repair() {
			_isBroken = false;
		}

		public BridgeJoint GetJoint(int jointID) {
			return _joints[jointID];
		}

		/// Returns joint 1 minus joint 0, at their current positions.
		public Vector2 GetLengthVector() {
			return GetJoint(1).GetCurrentPos() - GetJoint(0).GetCurrentPos();
		}

		/// Spring force on the joint: towards the other joint when stretched, away from it when squeezed.
		public Vector2 ComputeForce(BridgeJoint joint) {
			Vector2 length	= GetLengthVector();
			Vector2 force	= length.normalized * (_TypeProperties[(int)LinkType, 1] * (length.magnitude - _restLength));
			return joint == GetJoint(0) ? force : -force;
		}

		void FixedUpdate() {
			if (_brCtrl.isSimulationRunning && Math.Abs(GetLengthVector().magnitude - _restLength) / _restLength > _TypeProperties[(int)LinkType, 2]) {
				_isBroken = true;
			}
		}

		/// Detaches the link from both joints; a free joint left without links goes with it.
		void OnDestroy() {
			foreach (BridgeJoint joint in _joints) {
				if (joint) {
					joint.DetachLink(this);
				}
			}
		}
	}
}
