using System ;
using UnityEngine;

namespace OBDEZA
{
	// Used to describe a message call with parameter.
	[Serializable]
	public class CC_MsgParam
	{
		public string m_string ;
		public int m_int = 0 ;
		public float m_float = 0f ;
		public bool m_bool = false ;
		public CCTrPath m_TargetPath = null ;
		public UnityEngine.Object m_Object = null ; // used for GameObjects, Materials, whatever
		/// <summary>
		/// DontRequireReceiver means a target lacking the method is silently skipped, not reported.
		/// </summary>
		public SendMessageOptions m_RequireReceiver = SendMessageOptions.DontRequireReceiver ;
	}
}
