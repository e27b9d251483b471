/*
 * Lets an object be called through a single parameterless onUpdate method.
 */
namespace common {
	public interface ITimerEvent {
		void onUpdate ();
	}
}
