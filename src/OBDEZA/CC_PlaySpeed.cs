/*
 * Cutscene action that sets the global Time.timeScale to m_PlaybackSpeed.
 */
using UnityEngine;

namespace OBDEZA
{
	public class CC_PlaySpeed : CC_EvtActions
	{
		public float m_PlaybackSpeed = 1f ;

		void Update()
		{
		}

		public override void OnAnimEvent()
		{
			Time.timeScale = m_PlaybackSpeed ;
		}
	}
}
