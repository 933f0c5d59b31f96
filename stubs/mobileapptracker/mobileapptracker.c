/* Stand-in for the MobileAppTracker attribution plug-in's native library (not MobileAppTracker):
   only the functions ZGDfiMatManager calls, each accepting its arguments and dropping them. */

void initNativeCode(const char *advertiserId, const char *conversionKey) {
	(void)advertiserId; (void)conversionKey;
}

void setDelegate(int enable) {
	(void)enable;
}

void setAppAdTracking(int enable) {
	(void)enable;
}

void measureAction(const char *action) {
	(void)action;
}

void measureActionWithRevenue(const char *action, double revenue, const char *currencyCode, const char *refId) {
	(void)action; (void)revenue; (void)currencyCode; (void)refId;
}
