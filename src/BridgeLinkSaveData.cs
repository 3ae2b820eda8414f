/*
 * Stores one bridge link's type and its two end positions as protobuf-serializable save data,
 * converting Vector2 inputs to float2.
 */
using System;
using UnityEngine;
using Serialization;
using ProtoBuf;


[ProtoContract]
[Serializable]
public class BridgeLinkSaveData {

	// Serialized member variables

	[ProtoMember(1)]
	public BridgeLinkType linkType { get; set; }
	
	[ProtoMember(2)]
	public float2 posFrom { get; set; }
	
	[ProtoMember(3)]
	public float2 posTo { get; set; }



	/// <summary>
	/// The serializer can use this empty constructor to create instances before filling in the
	/// properties.
	/// </summary>
	public BridgeLinkSaveData() {

	}

	public BridgeLinkSaveData(BridgeLinkType _type, Vector2 _posFrom, Vector2 _posTo) {

		linkType		= _type;
		posFrom			= (float2) _posFrom;
		posTo			= (float2) _posTo;
	}



}
