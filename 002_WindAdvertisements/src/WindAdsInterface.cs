/*
 * Platform contract that Advertisement creates and forwards Init and debug calls to.
 */
namespace Wind.Advertisements {
	interface WindAdsInterface {
		void Init(string appId, string apiKey);
		void SetDebugEnable(bool enable);
	}
}
