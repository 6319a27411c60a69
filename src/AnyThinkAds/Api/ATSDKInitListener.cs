/*
 * Callback pair reporting SDK initialization results, with a message string passed on failure.
 */
namespace AnyThinkAds.Api
{
	public interface ATSDKInitListener {
		void initSuccess();
		void initFail(string message);
	}
}
