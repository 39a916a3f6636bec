/*
 * A ScriptableObject asset holding a list of TalkData entries, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class Entity_TalkData : ScriptableObject
{
	public List<TalkData> param = new List<TalkData>();
}
