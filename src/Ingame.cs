using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using ProtoBuf;
using TordeRel;

/// <summary>
/// The edit map: builds the bridge with the current link type, simulates it, resets it to building, saves and loads it.
/// </summary>
[AddComponentMenu("TordeRel/Bridge/Ingame")]
public class Ingame : MonoBehaviour {

	public string			saveFileName		= "bridge.sav";	///< the save file under Application.persistentDataPath

	private BridgeLinkType	_currentBuildType	= BridgeLinkType.eWood;

	private BridgeController _brCtrl {
		get { return SingletonMonoBehaviour<BridgeController>.Instance; }
	}

	public void SetCurrentBuildType(BridgeLinkType type) {
		_currentBuildType = type;
	}

	/// Builds a link of the current type where the construction plane's drag ends.
	public BridgeLink BuildLink(Vector2 from, Vector2 to) {
		return _brCtrl.CreateLink(_currentBuildType, from, to);
	}

	public void SetSimulateState() {
		_brCtrl.isSimulationRunning = true;
	}

	/// Back to building: simulation stopped, links whole, each joint at its original position.
	public void ResetEdit() {
		_brCtrl.isSimulationRunning = false;
		foreach (BridgeLink link in _GetLinks()) {
			link.Repair();
		}
		foreach (BridgeJoint joint in _brCtrl.GetJoints()) {
			joint.GoToInitialPosition();
		}
	}

	/// Writes the bridge's links, with their types and original end positions.
	public void SetSaveState() {
		List<BridgeLinkSaveData> links = _GetLinks().Select(l => new BridgeLinkSaveData(l.LinkType, l.GetJoint(0).GetOriginalPos(), l.GetJoint(1).GetOriginalPos())).ToList();
		using (FileStream file = File.Create(_GetSavePath())) {
			Serializer.Serialize(file, links);
		}
	}

	/// Replaces the bridge by the saved one.
	public void SetLoadState() {
		if (!File.Exists(_GetSavePath())) {
			Debug.LogWarning("No saved bridge to load");
			return;
		}
		List<BridgeLinkSaveData> links;
		using (FileStream file = File.OpenRead(_GetSavePath())) {
			links = Serializer.Deserialize<List<BridgeLinkSaveData>>(file);
		}
		ResetEdit();
		foreach (BridgeLink link in _GetLinks()) {
			Destroy(link.gameObject);
		}
		foreach (BridgeLinkSaveData l in links) {
			_brCtrl.CreateLink(l.linkType, (Vector2)l.posFrom, (Vector2)l.posTo);
		}
	}

	private List<BridgeLink> _GetLinks() {
		return _brCtrl.GetJoints().SelectMany(j => j.GetLinks()).Distinct().ToList();
	}

	private string _GetSavePath() {
		return Path.Combine(Application.persistentDataPath, saveFileName);
	}
}
