/// <summary>
/// Something PlayBackRecordModule restores on rewind, at once or animated.
/// </summary>
public interface IPlayBack {
	void playBack (bool completeImediatly);
}
