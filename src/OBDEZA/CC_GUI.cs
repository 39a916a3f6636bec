/*
 * Cutscene action that sends StartDialog, with itself as the argument, to its dialog GameObject,
 * or logs a warning when none is assigned.
 */
using UnityEngine;

namespace OBDEZA
{
	public class CC_GUI : CC_EvtActions
	{
		public GameObject m_DialogGO = null;

		void Start()
		{
		}

		void Update()
		{
		}

		public override void OnAnimEvent()
		{
			if( m_DialogGO == null )
			{
				Dbg.LogWarn( "CC_GUI.OnAnimEvent: no dialog GO specified: {0}", name ) ;
				return ;
			}

			// the dialog GO handles the "StartDialog" message itself
			m_DialogGO.SendMessage( "StartDialog", this ) ;
		}

	}
}
