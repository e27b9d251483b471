/// <summary>
/// What PopUpBox shows and calls back.
/// </summary>
public class PopUpBoxData {
	public string content;
	public string okTxt;
	public System.Action okHandler;
	public System.Action cancelHandler;
}
