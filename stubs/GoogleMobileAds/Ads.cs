// Stand-in for the Google Mobile Ads (AdMob) plug-in: ads "load" at once, and the stand-in viewer closes an interstitial at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }
	public enum Gender { Unknown, Male, Female }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize("Banner"), SmartBanner = new AdSize("SmartBanner");
		readonly string name;
		AdSize(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		public readonly List<string> Keywords = new List<string>();
		public Gender Gender;
		public DateTime? Birthday;
		public bool? ChildDirected;

		public override string ToString()
		{
			return "keywords=" + string.Join(",", Keywords) + " gender=" + Gender + " birthday=" + Birthday?.ToString("yyyy-MM-dd") + " childDirected=" + ChildDirected;
		}

		public class Builder
		{
			readonly AdRequest r = new AdRequest();
			public Builder AddKeyword(string k) { r.Keywords.Add(k); return this; }
			public Builder SetGender(Gender g) { r.Gender = g; return this; }
			public Builder SetBirthday(DateTime d) { r.Birthday = d; return this; }
			public Builder TagForChildDirectedTreatment(bool b) { r.ChildDirected = b; return this; }
			public AdRequest Build() { return r; }
		}
	}

	// Test switch: when set, every LoadAd fails.
	public static class AdsStandIn
	{
		public static bool FailLoads;
	}

	public abstract class AdBase
	{
		public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		protected readonly string unitId;
		protected bool loaded;
		protected abstract string Kind { get; }
		protected AdBase(string unitId) { this.unitId = unitId; }

		/// <summary>
		/// In this stub, loading finishes at once and raises its event before LoadAd returns. The
		/// plug-in loads over the network and raises AdLoaded or AdFailedToLoad later.
		/// </summary>
		public void LoadAd(AdRequest request)
		{
			loaded = !AdsStandIn.FailLoads;
			Debug.Log("[ads] " + Kind + " load " + unitId + " (" + request + "): " + (loaded ? "loaded" : "failed"));
			if (loaded) AdLoaded?.Invoke(this, EventArgs.Empty);
			else AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill (stand-in)" });
		}

		protected void ViewAndClose()
		{
			AdOpened?.Invoke(this, EventArgs.Empty);
			AdClosing?.Invoke(this, EventArgs.Empty);
			AdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView : AdBase
	{
		readonly AdSize size;
		readonly AdPosition position;
		public BannerView(string unitId, AdSize size, AdPosition position) : base(unitId) { this.size = size; this.position = position; }
		protected override string Kind { get { return "banner"; } }
		public void Show() { Debug.Log("[ads] banner shown (" + size + ", " + position + (loaded ? ")" : ", no ad loaded)")); }
		public void Hide() { Debug.Log("[ads] banner hidden"); }
	}

	public class InterstitialAd : AdBase
	{
		public InterstitialAd(string unitId) : base(unitId) { }
		protected override string Kind { get { return "interstitial"; } }
		public bool IsLoaded() { return loaded; }

		/// <summary>
		/// In this stub, AdOpened, AdClosing and AdClosed all fire before Show returns. The plug-in
		/// instead shows a full-screen ad and raises them as the user views and dismisses it.
		/// </summary>
		public void Show()
		{
			if (!loaded) { Debug.Log("[ads] interstitial not loaded, not shown"); return; }
			loaded = false;
			Debug.Log("[ads] interstitial shown");
			ViewAndClose();
		}
	}
}
