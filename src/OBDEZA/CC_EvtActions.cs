/*
 * Base for cutscene event actions: holds a CutsceneController reference and requires an
 * OnAnimEvent handler.
 */
using UnityEngine;

namespace OBDEZA
{
	public abstract class CC_EvtActions : MonoBehaviour
	{
		[HideInInspector][SerializeField] protected CutsceneController m_CC = null;
		public CutsceneController CC { get { return m_CC; } set { m_CC = value; } }

		public abstract void OnAnimEvent() ;
	}
}
