// Stand-in for the Chartboost ad plug-in, written for this project: no ad service is reached and no
// ad is shown. Each call prints "Chartboost CALL"; the back key is never taken by an open ad.
using System;

namespace Chartboost {
	public class CBBinding {
		public static void init() {
			Console.WriteLine("Chartboost init");
		}

		public static void showInterstitial(string location) {
			Console.WriteLine("Chartboost showInterstitial");
		}

		public static void cacheInterstitial(string location) {
			Console.WriteLine("Chartboost cacheInterstitial");
		}

		public static void showMoreApps() {
			Console.WriteLine("Chartboost showMoreApps");
		}

		public static bool onBackPressed() {
			return false;
		}
	}
}
