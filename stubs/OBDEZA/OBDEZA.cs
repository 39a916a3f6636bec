// Stand-in for the OBDEZA cutscene core: CutsceneController, CCTrPath, Dbg.LogWarn
using UnityEngine;

namespace OBDEZA
{
	public class CutsceneController : MonoBehaviour
	{
	}

	public class CCTrPath : MonoBehaviour
	{
	}

	public static class Dbg
	{
		public static void LogWarn(string format, params object[] args)
		{
			Debug.LogWarning(string.Format(format, args));
		}
	}
}
