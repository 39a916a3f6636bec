// Stand-in for the nend ad SDK (NendUnityPlugin.AD): NendAdBanner, NendAdIcon, NendAdInterstitial, and the namespace Nend
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		public void Hide()
		{
			Host.Print("[ad] nend banner hide");
		}
	}

	public class NendAdIcon : MonoBehaviour
	{
		public void Show()
		{
			Host.Print("[ad] nend icon show");
		}

		public void Hide()
		{
			Host.Print("[ad] nend icon hide");
		}
	}

	public class NendAdInterstitial
	{
		static NendAdInterstitial instance;

		public static NendAdInterstitial Instance
		{
			get { return instance ?? (instance = new NendAdInterstitial()); }
		}

		NendAdInterstitial()
		{
		}

		/// <summary>
		/// Only prints its arguments. The nend SDK's Load requests an interstitial ad for the key
		/// and spot given.
		/// </summary>
		public void Load(string apiKey, string spotId)
		{
			Host.Print("[ad] nend interstitial load " + apiKey + " " + spotId);
		}

		public void Show()
		{
			Host.Print("[ad] nend interstitial show");
		}
	}
}

namespace Nend
{
	internal class Placeholder
	{
	}
}
