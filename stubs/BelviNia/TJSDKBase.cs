// Stand-in for the BelviNia ad, rating and analytics SDK. No ad network is reachable here: every ad is
// not ready until AdReady is set. Each show, close, rate and analyze call is logged and kept in Calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelviNia.TJIOS
{
	public class TJSDKBase
	{
		public static TJSDKBase Instance = new TJSDKBase();
		public bool AdReady;
		public List<string> Calls = new List<string>();

		void Log(string call)
		{
			Calls.Add(call);
			Debug.Log("TJSDK " + call);
		}

		public bool IsBannerReady() => AdReady;
		public bool IsInsertReady() => AdReady;
		public bool IsIncentReady() => AdReady;
		public void ShowBanner() => Log("ShowBanner");
		public void CloseBanner() => Log("CloseBanner");
		public void RateGame(BelviNia.Rate.RateApp.Channel channel) => Log("RateGame " + channel);
		public void AnalyzeEvent(string name) => Log("AnalyzeEvent " + name);

		public void ShowInsert(Action onClose)
		{
			Log("ShowInsert");
			onClose?.Invoke();
		}

		// A shown rewarded ad is watched to the end.
		public void ShowIncent(Action<bool> onResult)
		{
			Log("ShowIncent");
			onResult(true);
		}
	}
}

namespace BelviNia.Rate
{
	public class RateApp
	{
		public enum Channel { jiuyou }
	}
}
