/*
 * Flags enum, so Serializing | Deserializing combines to 3; Never is 0.
 */
using System;

namespace AnyThinkAds.ThirdParty.LitJson
{
	[Flags]
	public enum JsonIgnoreWhen
	{
		Never			= 0,
		Serializing		= 1,
		Deserializing	= 2
	}
}
