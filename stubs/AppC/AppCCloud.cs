// Stand-in for the appC Cloud ad SDK: AppCCloud (On, SetMK_iOS, Start, Ad.OpenAdView)
using UnityEngine;

public class AppCCloud
{
	public enum API
	{
		APPC,
	}

	public class AdService
	{
		public void OpenAdView()
		{
			Host.Print("[ad] appC ad view");
		}
	}

	public readonly AdService Ad = new AdService();

	public AppCCloud On(API api)
	{
		return this;
	}

	public AppCCloud SetMK_iOS(string mediaKey)
	{
		return this;
	}

	public AppCCloud Start()
	{
		return this;
	}
}
