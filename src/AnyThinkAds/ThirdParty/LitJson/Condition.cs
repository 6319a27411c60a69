// ReSharper disable InconsistentNaming

namespace AnyThinkAds.ThirdParty.LitJson
{
	/// <summary>
	/// Five internal states, valued 0 to 4 in declaration order.
	/// </summary>
	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
