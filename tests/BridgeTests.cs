/*
 * Runs the bridge scripts against the engine stubs under xUnit, which makes a new instance for
 * each test. Each test therefore gets the edit map fresh from the constructor. Tests build links
 * through the controller, through Ingame or through the edit map's buttons, and drive the
 * simulation with Player.Frame and Player.Run. They check results through joint positions, link
 * state, and the text that Debug and AudioSource wrote, which they read through Log.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TordeRel;
using UnityEngine;
using Xunit;

public class BridgeTests : Scene {

	private readonly BridgeController _ctrl;
	private readonly Ingame _ingame;
	private readonly GameObject _buttons;

	/// The edit map: its root with the controller and Ingame, its buttons' handler, two grounded anchors.
	public BridgeTests() {
		_ctrl = Make<BridgeController>("EditMap");
		_ingame = _ctrl.gameObject.AddComponent<Ingame>();
		_buttons = Make<EditMapButtonHandler>("Buttons", _ctrl.gameObject).gameObject;
		foreach (float x in new[] { -2f, 2f }) {
			BridgeJoint anchor = Make<Collider>("Anchor").gameObject.AddComponent<BridgeJoint>();
			anchor.Init(new Vector2(x, 1), false);
			anchor.GoToInitialPosition();
			anchor.SetGrounded(true);
		}
		// This first frame sends Start to the components just made, so each test begins after
		// their start-up.
		Player.Frame();
	}

	/// Two links from the anchors to a joint at the origin.
	private BridgeJoint _BuildV(BridgeLinkType type) {
		// _GetJointAt matches joints by original position within 0.01. The second call therefore
		// reuses the origin joint made by the first call and the anchor at (2, 1), and its joint 0
		// is that shared middle joint.
		_ctrl.CreateLink(type, new Vector2(-2, 1), new Vector2(0, 0));
		return _ctrl.CreateLink(type, new Vector2(0, 0), new Vector2(2, 1)).GetJoint(0);
	}

	private List<BridgeLink> _Links() {
		return _ctrl.GetJoints().SelectMany(j => j.GetLinks()).Distinct().ToList();
	}

	[Fact]
	public void JointMassIsHalfOfEachLinkAndAFreeJointWithoutLinksGoes() {
		BridgeLink wood = _ctrl.CreateLink(BridgeLinkType.eWood, new Vector2(-2, 1), new Vector2(0, 0));
		BridgeLink steel = _ctrl.CreateLink(BridgeLinkType.eSteel, new Vector2(0, 0), new Vector2(0, -1));
		BridgeJoint anchor = wood.GetJoint(0), middle = wood.GetJoint(1), end = steel.GetJoint(1);
		Assert.Same(middle, steel.GetJoint(0));
		// The middle joint carries half of each link: wood mass 1 and steel mass 2 give (1 + 2) /
		// 2 = 1.5.
		Assert.Equal((wood.Mass + steel.Mass) / 2, middle.GetMass());

		// The link at (5, 5)-(6, 5) was never attached to the middle joint, so detaching it only
		// logs a warning and leaves the mass as it was.
		middle.DetachLink(_ctrl.CreateLink(BridgeLinkType.eWood, new Vector2(5, 5), new Vector2(6, 5)));
		Assert.Contains("Warning: Tried to detach unknown link from joint", Log.ToString());
		Assert.Equal((wood.Mass + steel.Mass) / 2, middle.GetMass());

		// BridgeLink.OnDestroy detaches the wood link from both of its joints. The grounded anchor
		// stays even though it now has no link.
		Object.Destroy(wood.gameObject);
		Assert.Equal(steel.Mass / 2, middle.GetMass());
		Assert.True(anchor);
		// Once the steel link is gone, middle and end are free joints without links, so both go
		// and the middle joint leaves the controller's list.
		Object.Destroy(steel.gameObject);
		Assert.False(middle || end);
		Assert.DoesNotContain(middle, _ctrl.GetJoints());
		Assert.Contains(anchor, _ctrl.GetJoints());
	}

	[Fact]
	public void GroundingTakesTheRigidbodyAndColliderAlsoFromTheParent() {
		// The parent has a collider as well, so grounding and ungrounding must act on both
		// objects.
		GameObject parent = Make<Collider>("HalfAnchor").gameObject;
		BridgeJoint joint = Make<Collider>("Joint", parent).gameObject.AddComponent<BridgeJoint>();
		joint.gameObject.AddComponent<Rigidbody>();
		joint.SetGrounded(true);
		foreach (GameObject go in new[] { parent, joint.gameObject }) {
			Assert.False(go.rigidbody || go.collider.enabled);
		}
		joint.SetGrounded(false);
		foreach (GameObject go in new[] { parent, joint.gameObject }) {
			Assert.True(go.collider.enabled && !go.rigidbody.useGravity);
		}
	}

	[Fact]
	public void ABridgeSagsAndComesToRestAndGoesBackToItsInitialPosition() {
		BridgeJoint middle = _BuildV(BridgeLinkType.eWood);
		_ctrl.isSimulationRunning = true;
		// Five seconds are 250 frames of 0.02, which lets the damped springs settle. One more
		// second must then move the joint by less than 0.001.
		Player.Run(5);
		Vector2 rest = middle.GetCurrentPos();
		Player.Run(1);
		Assert.True(rest.y < -0.01f);
		Assert.True((middle.GetCurrentPos() - rest).magnitude < 0.001f);
		Assert.DoesNotContain(_Links(), l => l.IsBroken());
		middle.GoToInitialPosition();
		Assert.Equal(new Vector2(0, 0), middle.GetCurrentPos());
	}

	[Fact]
	public void AnOverloadedBridgeBreaksAndItsJointFallsAway() {
		BridgeJoint middle = _BuildV(BridgeLinkType.eWood);
		// At a gravity of -200, the wood is stretched past its 0.05 breaking strain within a
		// second, and the middle joint ends up below y = -1.
		Physics.gravity = new Vector3(0, -200, 0);
		_ctrl.isSimulationRunning = true;
		Player.Run(1);
		Assert.Contains(_Links(), l => l.IsBroken());
		Assert.True(middle.GetCurrentPos().y < -1);
	}

	[Fact]
	public void SelectionReachesTheJointsChildElement() {
		BridgeJoint joint = _BuildV(BridgeLinkType.eWood);
		// Selecting a joint also selects a BridgeConstructionElement on a child of its GameObject.
		BridgeConstructionElement child = Make<BridgeConstructionElement>("Child", joint.gameObject);
		joint._OnSelect();
		Assert.True(joint.IsSelected && child.IsSelected);
		joint._OnDeselect();
		Assert.False(joint.IsSelected || child.IsSelected);
	}

	[Fact]
	public void OnlyFreeJointsCost() {
		// Joint 0 is a grounded anchor, which costs nothing. Joint 1 is a new free joint at the
		// origin, which costs CostsPerJoint.
		BridgeLink link = _ctrl.CreateLink(BridgeLinkType.eWood, new Vector2(-2, 1), new Vector2(0, 0));
		Assert.Equal(0, link.GetJoint(0).GetCosts());
		Assert.Equal(_ctrl.CostsPerJoint, link.GetJoint(1).GetCosts());
	}

	[Fact]
	public void ACollisionPlaysTheJointCollisionClipAtTheJoint() {
		AudioClip clip = new AudioClip();
		clip.name = "JointCollision";
		_ctrl.collisionSounds = new[] { clip };
		// The middle joint sits at the origin, so the clip is played at (0.00, 0.00, 0.00) in the
		// stub's Vector3 format.
		_BuildV(BridgeLinkType.eWood).gameObject.SendMessage("OnCollisionEnter");
		Assert.Contains("PlayClipAtPoint: JointCollision at (0.00, 0.00, 0.00)", Log.ToString());
	}

	[Fact]
	public void TheMaterialButtonsSetTheTypeOfTheLinksBuilt() {
		Click(_buttons, "WoodButton");
		Assert.Equal(BridgeLinkType.eWood, _ingame.BuildLink(new Vector2(-2, 1), new Vector2(0, 0)).LinkType);
		Click(_buttons, "CableButton");
		Assert.Equal(BridgeLinkType.eCable, _ingame.BuildLink(new Vector2(0, 0), new Vector2(2, 1)).LinkType);
	}

	[Fact]
	public void SimulateMovesTheFreeJointsAndResetPutsThemBackWithTheLinksWhole() {
		BridgeJoint middle = _BuildV(BridgeLinkType.eWood);
		Physics.gravity = new Vector3(0, -200, 0);
		// SimulateButton starts the simulation, so the heavy gravity moves the joint. ResetButton
		// then stops the simulation, repairs the links and puts each joint back exactly, which
		// Vector2's field-by-field Equals checks.
		Click(_buttons, "SimulateButton");
		Player.Run(1);
		Assert.True(middle.GetCurrentPos().y < -1);
		Click(_buttons, "ResetButton");
		Player.Run(1);
		Assert.False(_ctrl.isSimulationRunning);
		Assert.All(_ctrl.GetJoints(), j => Assert.Equal(j.GetOriginalPos(), j.GetCurrentPos()));
		Assert.DoesNotContain(_Links(), l => l.IsBroken());
	}

	[Fact]
	public void LoadGivesBackTheSavedLinksOnly() {
		// The steel type applies only to the link built through Ingame, because _BuildV goes
		// through the controller with wood. The saved set is therefore two wood links and one
		// steel link between the anchors.
		Click(_buttons, "SteelButton");
		_BuildV(BridgeLinkType.eWood);
		_ingame.BuildLink(new Vector2(-2, 1), new Vector2(2, 1));
		Click(_buttons, "SaveButton");
		string saved = _Describe();
		Object.Destroy(_Links()[0].gameObject);
		_ingame.BuildLink(new Vector2(0, 0), new Vector2(0, -1));
		Click(_buttons, "LoadButton");
		Assert.Equal(saved, _Describe());
	}

	private string _Describe() {
		// Sorting the links' descriptions makes the comparison ignore the order in which links are
		// found.
		return string.Join(" ", _Links().Select(l => l.LinkType + "" + l.GetJoint(0).GetOriginalPos() + l.GetJoint(1).GetOriginalPos()).OrderBy(s => s));
	}

	[Fact]
	public void LoadWithoutASaveWarnsAndKeepsTheBridge() {
		// Deleting the folder removes any save file. Reading persistentDataPath again creates the
		// folder anew, so the load only finds the file missing.
		Directory.Delete(Application.persistentDataPath, true);
		_BuildV(BridgeLinkType.eWood);
		Click(_buttons, "LoadButton");
		Assert.Contains("Warning: No saved bridge to load", Log.ToString());
		Assert.Equal(2, _Links().Count);
	}

	[Fact]
	public void AnUnknownEditMapButtonIsAnError() {
		// The edit map's handler logs a name it does not know as an error, together with its
		// object's name, Buttons.
		Click(_buttons, "HelpButton");
		Assert.Contains("Error: Buttons:ButtonHandler: Unhandled button press 'HelpButton'", Log.ToString());
	}
}
