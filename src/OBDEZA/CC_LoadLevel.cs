/*
 * Cutscene action that disables every enabled camera, then loads the level named by m_ToLoadLevel.
 */
using UnityEngine;

namespace OBDEZA
{
	public class CC_LoadLevel : CC_EvtActions
	{
		public string m_ToLoadLevel ;

		void Update()
		{
		}

		public override void OnAnimEvent()
		{
			// disable all active cams
			Camera[] everyCam = Camera.allCameras ;
			for( int i = 0, _n = everyCam.Length; i < _n; ++i )
				everyCam[i].enabled = false ;

			Application.LoadLevel( m_ToLoadLevel );
		}
	}
}
