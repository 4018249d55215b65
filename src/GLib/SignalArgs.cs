/*
 * Event arguments carrying a native signal's parameters as boxed objects.
 */
namespace GLib {
	using System;

	public class SignalArgs : EventArgs {
		public object[] Args { get; set; }
	}
}
