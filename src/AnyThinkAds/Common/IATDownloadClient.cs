/*
 * Contract letting a download client register an ATDownloadAdListener for its callbacks.
 */
using AnyThinkAds.Api;

namespace AnyThinkAds.Common
{
		public interface IATDownloadClient
		{
				void setListener(ATDownloadAdListener listener);
		}

}
