/*
 * Checks, for each signal wrapper, that emitting a native signal on an ATK no-op accessible calls
 * the managed handler with the very wrapper object as sender and with the signal's parameters in
 * SignalArgs.Args. It also checks that a disposed wrapper is no longer called. Signals are emitted
 * while the wrapper is inside a using block, and assertions run after it is disposed.
 */
using System;
using System.Runtime.InteropServices;
using AtkSharp;
using GLib;
using Xunit;

public class SignalTests {
	const string GObjectLib = "libgobject-2.0.so.0", AtkLib = "libatk-1.0.so.0";
	[DllImport (GObjectLib)] static extern IntPtr g_object_get_type ();
	[DllImport (GObjectLib)] static extern IntPtr g_object_new_with_properties (IntPtr type, uint n, IntPtr names, IntPtr values);
	[DllImport (GObjectLib)] static extern void g_signal_emit_by_name (IntPtr obj, string name);
	[DllImport (GObjectLib)] static extern void g_signal_emit_by_name (IntPtr obj, string name, bool arg1);
	[DllImport (GObjectLib)] static extern void g_signal_emit_by_name (IntPtr obj, string name, int arg1);
	[DllImport (GObjectLib)] static extern void g_signal_emit_by_name (IntPtr obj, string name, int arg1, int arg2);
	[DllImport (GObjectLib)] static extern void g_signal_emit_by_name (IntPtr obj, string name, IntPtr arg1);
	[DllImport (GObjectLib)] static extern void g_signal_emit_by_name (IntPtr obj, string name, uint arg1, IntPtr arg2);
	[DllImport (AtkLib)] static extern IntPtr atk_no_op_object_new (IntPtr obj);
	[DllImport (AtkLib)] static extern void atk_object_set_name (IntPtr accessible, string name);
	[DllImport (AtkLib)] static extern void atk_object_notify_state_change (IntPtr accessible, int state, bool value);

	const int ATK_STATE_CHECKED = 4;

	/// <summary>
	/// xUnit builds a new class instance for every test, so each test gets its own accessible and
	/// recorded results.
	/// </summary>
	readonly GLib.Object accessible = new GLib.Object (atk_no_op_object_new (g_object_new_with_properties (g_object_get_type (), 0, IntPtr.Zero, IntPtr.Zero)));
	object sender;
	object[] received;

	/// <summary>
	/// Keeps only the last call, so a later emission overwrites what an earlier one stored.
	/// </summary>
	void Handler (object o, SignalArgs args)
	{
		sender = o;
		received = args.Args;
	}

	void AssertReceived (params object[] expected)
	{
		// Same, not Equal: the sender must be this exact wrapper, not a new one around the same
		// handle.
		Assert.Same (accessible, sender);
		Assert.Equal (expected, received);
	}

	[Fact]
	public void VoidObjectSignalPassesPlainEventArgs ()
	{
		EventArgs got = null;
		using (new voidObjectSignal (accessible, "visible-data-changed", new EventHandler ((o, e) => { sender = o; got = e; }), typeof (EventArgs), 0))
			g_signal_emit_by_name (accessible.Handle, "visible-data-changed");
		Assert.Same (accessible, sender);
		// This wrapper takes a plain EventHandler, so the test expects exactly EventArgs, not a
		// subclass.
		Assert.Equal (typeof (EventArgs), got.GetType ());
	}

	[Fact]
	public void VoidObjectboolSignalPassesBool ()
	{
		using (new voidObjectboolSignal (accessible, "focus-event", new EventHandler<SignalArgs> (Handler), typeof (SignalArgs), 0))
			g_signal_emit_by_name (accessible.Handle, "focus-event", true);
		AssertReceived (true);
	}

	[Fact]
	public void VoidObjectintSignalPassesInt ()
	{
		using (new voidObjectintSignal (accessible, "text-caret-moved", new EventHandler<SignalArgs> (Handler), typeof (SignalArgs), 0))
			g_signal_emit_by_name (accessible.Handle, "text-caret-moved", 7);
		AssertReceived (7);
	}

	[Fact]
	public void VoidObjectintintSignalPassesBothInts ()
	{
		using (new voidObjectintintSignal (accessible, "row-inserted", new EventHandler<SignalArgs> (Handler), typeof (SignalArgs), 0))
			g_signal_emit_by_name (accessible.Handle, "row-inserted", 2, 3);
		AssertReceived (2, 3);
	}

	[Fact]
	public void VoidObjectIntPtrSignalPassesPointer ()
	{
		using (new voidObjectIntPtrSignal (accessible, "active-descendant-changed", new EventHandler<SignalArgs> (Handler), typeof (SignalArgs), 0))
			g_signal_emit_by_name (accessible.Handle, "active-descendant-changed", accessible.Handle);
		AssertReceived (accessible.Handle);
	}

	[Fact]
	public void VoidObjectstringboolSignalPassesStateNameAndValue ()
	{
		using (new voidObjectstringboolSignal (accessible, "state-change", new EventHandler<SignalArgs> (Handler), typeof (SignalArgs), 0))
			atk_object_notify_state_change (accessible.Handle, ATK_STATE_CHECKED, true);
		AssertReceived ("checked", true);
	}

	[Fact]
	public void VoidObjectuintIntPtrSignalPassesIndexAndChild ()
	{
		using (new voidObjectuintIntPtrSignal (accessible, "children-changed", new EventHandler<SignalArgs> (Handler), typeof (SignalArgs), 0))
			g_signal_emit_by_name (accessible.Handle, "children-changed::remove", 5u, accessible.Handle);
		AssertReceived (5u, accessible.Handle);
	}

	[Fact]
	public void VoidObjectPropertyValuesSignalPassesPropertyName ()
	{
		// The accessible is named before connecting, so only the rename to "second" should produce
		// exactly one "accessible-name" notification.
		atk_object_set_name (accessible.Handle, "first");
		using (new voidObjectPropertyValuesSignal (accessible, "property-change", new EventHandler<SignalArgs> (Handler), typeof (SignalArgs), 0))
			atk_object_set_name (accessible.Handle, "second");
		Assert.Same (accessible, sender);
		Assert.Equal ("accessible-name", ((Atk.PropertyValues) Assert.Single (received)).PropertyName);
	}

	[Fact]
	public void DisposedSignalIsCalledNoMoreWhileTheOthersGoOn ()
	{
		int first = 0, second = 0;
		var a = new voidObjectintSignal (accessible, "text-caret-moved", new EventHandler<SignalArgs> ((o, e) => first++), typeof (SignalArgs), 0);
		var b = new voidObjectintSignal (accessible, "text-caret-moved", new EventHandler<SignalArgs> ((o, e) => second++), typeof (SignalArgs), 0);
		// Both handlers share one signal; disposing a must stop only a, so one emission gives (0,
		// 1).
		a.Dispose ();
		g_signal_emit_by_name (accessible.Handle, "text-caret-moved", 1);
		Assert.Equal ((0, 1), (first, second));

		b.Dispose ();
		// With both disposed, the counts must stay at (0, 1).
		g_signal_emit_by_name (accessible.Handle, "text-caret-moved", 1);
		Assert.Equal ((0, 1), (first, second));

		// Connecting again after earlier wrappers were disposed must still work.
		using (new voidObjectintSignal (accessible, "text-caret-moved", new EventHandler<SignalArgs> (Handler), typeof (SignalArgs), 0))
			g_signal_emit_by_name (accessible.Handle, "text-caret-moved", 9);
		AssertReceived (9);
	}
}
