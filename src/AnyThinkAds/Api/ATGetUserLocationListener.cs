/*
 * Callback contract receiving a user location as a single integer code.
 */
namespace AnyThinkAds.Api
{
	public interface ATGetUserLocationListener {
		void didGetUserLocation(int location);
	}
}
