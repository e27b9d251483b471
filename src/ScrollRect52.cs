/// <summary>
/// The ScrollRect that ScrollCorrect snaps to pages.
/// </summary>
public class ScrollRect52 : UnityEngine.UI.ScrollRect {
}
