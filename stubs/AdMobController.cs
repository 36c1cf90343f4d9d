// Stands in for the ad plug-in's AdMobController: shows no ads, only counts what it is asked (host-readable).
public static class AdMobController {

	public static int interstitialsCreated;
	public static int interstitialsShown;

	public static void CreateInterstitialAds() {
		interstitialsCreated++;
	}

	public static void ShowInterstitialAds() {
		interstitialsShown++;
	}
}
