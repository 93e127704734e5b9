/*
 * Interface for listeners that produce a binding source from listen options and a device, and that
 * can be reset.
 */
namespace InControl
{
	public interface BindingSourceListener
	{
		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
		void Reset();
	}
}
