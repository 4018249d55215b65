/*
 * Prints each name given on the command line as ATK reports it: Main wraps a no-op accessible
 * around a bare GObject, subscribes to its "property-change" signal, then renames it, and
 * OnPropertyChange prints the changed property's name with the accessible's current name.
 */
using System;
using System.Runtime.InteropServices;

class Program {
	[DllImport ("libgobject-2.0.so.0")] static extern IntPtr g_object_get_type ();
	[DllImport ("libgobject-2.0.so.0")] static extern IntPtr g_object_new_with_properties (IntPtr type, uint n, IntPtr names, IntPtr values);
	[DllImport ("libatk-1.0.so.0")] static extern IntPtr atk_no_op_object_new (IntPtr obj);
	[DllImport ("libatk-1.0.so.0")] static extern void atk_object_set_name (IntPtr accessible, string name);
	[DllImport ("libatk-1.0.so.0")] static extern IntPtr atk_object_get_name (IntPtr accessible);

	static void OnPropertyChange (object sender, GLib.SignalArgs args)
	{
		var values = (Atk.PropertyValues) args.Args [0];
		// The name is read back from the sender when the signal arrives, so it shows the value
		// just set.
		string name = Marshal.PtrToStringUTF8 (atk_object_get_name (((GLib.Object) sender).Handle));
		Console.WriteLine ($"property-change: {values.PropertyName} = {name}");
	}

	static void Main (string[] args)
	{
		var accessible = new GLib.Object (atk_no_op_object_new (g_object_new_with_properties (g_object_get_type (), 0, IntPtr.Zero, IntPtr.Zero)));
		using (new AtkSharp.voidObjectPropertyValuesSignal (accessible, "property-change", new EventHandler<GLib.SignalArgs> (OnPropertyChange), typeof (GLib.SignalArgs), 0)) {
			// ATK notifies a name change only once the accessible has a name.
			atk_object_set_name (accessible.Handle, "unnamed");
			// Each argument fires one notification while the subscription is still connected.
			foreach (string arg in args)
				atk_object_set_name (accessible.Handle, arg);
		}
	}
}
