/*
 * Delegate types for writing an object to a JsonWriter, creating instances, converting imported
 * values and producing IJsonWrapper objects; each internal untyped delegate has a public generic
 * counterpart, while WrapperFactory is public only.
 */
using LitJson;

namespace AnyThinkAds.ThirdParty.LitJson
{
	internal delegate void ExporterFunc (object                  obj,
	                           JsonWriter writer);
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

	internal delegate object FactoryFunc ();
	public delegate T FactoryFunc<T> ();

	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson,TValue> (TJson input);

	public delegate IJsonWrapper WrapperFactory ();
}
