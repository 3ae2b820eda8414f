/// <summary>
/// The material of a bridge link.
/// </summary>
public enum BridgeLinkType {
	eWood,
	eSteel,
	eCable,
	eConcrete,
}
