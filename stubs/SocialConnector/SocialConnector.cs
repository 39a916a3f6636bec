// Stand-in for the SocialConnector plugin: SocialConnector.Share(text, url)
using UnityEngine;

public static class SocialConnector
{
	public static void Share(string text, string url)
	{
		Host.Print("[share] " + text + " " + url);
	}
}
