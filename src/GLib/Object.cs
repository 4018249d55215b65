/*
 * Holds a raw native object pointer, returned unchanged by Handle.
 */
namespace GLib {
	using System;

	public class Object {
		IntPtr handle;

		public Object (IntPtr raw)
		{
			handle = raw;
		}

		public IntPtr Handle {
			get { return handle; }
		}
	}
}
