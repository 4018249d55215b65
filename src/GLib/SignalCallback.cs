/*
 * Base for managed handlers of native GObject signals: the constructor registers each instance
 * under a fresh integer key, Connect attaches a native callback with that key as user data and
 * keeps the returned handler id, and Disconnect detaches by that id.
 */
namespace GLib {
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;

	public abstract class SignalCallback : IDisposable {
		/// <summary>
		/// Maps each key to its instance, so a native callback given the key as data can find the
		/// managed object.
		/// </summary>
		protected static Hashtable _Instances = new Hashtable ();
		static int _NextKey = 0;

		protected Object _obj;
		protected Delegate _handler;
		protected int _key;
		protected Type _argstype;
		ulong _handler_id;

		[DllImport ("libgobject-2.0.so.0")]
		static extern ulong g_signal_connect_data (IntPtr instance, string detailed_signal, IntPtr c_handler, IntPtr data, IntPtr destroy_data, int connect_flags);

		[DllImport ("libgobject-2.0.so.0")]
		static extern void g_signal_handler_disconnect (IntPtr instance, ulong handler_id);

		protected SignalCallback (Object obj, Delegate eh, Type argstype)
		{
			// Keys start at 1 and rise by one per instance, so the data pointer is never zero.
			_key = ++_NextKey;
			_obj = obj;
			_handler = eh;
			_argstype = argstype;
			_Instances [_key] = this;
		}

		protected void Connect (string name, Delegate cb, int flags)
		{
			_handler_id = g_signal_connect_data (_obj.Handle, name, Marshal.GetFunctionPointerForDelegate (cb), new IntPtr (_key), IntPtr.Zero, flags);
		}

		protected void Disconnect ()
		{
			g_signal_handler_disconnect (_obj.Handle, _handler_id);
		}

		public void Dispose ()
		{
			Dispose (true);
		}

		protected virtual void Dispose (bool disposing)
		{
		}
	}
}
