/// <summary>
/// One line of a conversation: the portrait's Resources path and the text's doc key.
/// </summary>
[System.Serializable]
public class TalkData {
	public string headImgPath;
	public string talkTxt;
}
