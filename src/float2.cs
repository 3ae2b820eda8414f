/*
 * Carries a Vector2 through protobuf-net as x in field 1 and y in field 2, with explicit
 * conversions both ways.
 */
using UnityEngine;
using ProtoBuf;

namespace Serialization {

	/// <summary>
	/// A Vector2 as saved with protobuf-net.
	/// </summary>
	[ProtoContract]
	public struct float2 {

		/// <summary>
		/// Saved data identifies each value by these field numbers, not by the field names.
		/// </summary>
		[ProtoMember(1)]
		public float x;

		[ProtoMember(2)]
		public float y;

		public static explicit operator float2(Vector2 v) {
			return new float2 { x = v.x, y = v.y };
		}

		public static explicit operator Vector2(float2 f) {
			return new Vector2(f.x, f.y);
		}
	}
}
