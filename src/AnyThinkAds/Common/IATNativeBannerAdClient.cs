/*
 * Per-placement native banner contract: load with a JSON map string, check readiness, register a
 * listener, show inside an ATRect with string pairs, and remove by placement id.
 */
using System;
using System.Collections.Generic;
using AnyThinkAds.Api;

namespace AnyThinkAds.Common
{
	public interface IATNativeBannerAdClient {
		void loadAd(string placementId, string mapJson);
		bool adReady(string placementId);
		void setListener(ATNativeBannerAdListener listener);
		void showAd(String placementId, ATRect rect, Dictionary<string, string> pairs);
		void removeAd(string placementId);
	}
}
