using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lines of a conversation, played by Conversition.
/// </summary>
public class DramaTalk : MonoBehaviour {
	public List<TalkData> talkList = new List<TalkData>();
}
