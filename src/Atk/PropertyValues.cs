namespace Atk {
	using System;
	using System.Runtime.InteropServices;

	// AtkPropertyValues: the property's name, then its old and new GValues, which are not read here.
	[StructLayout (LayoutKind.Sequential)]
	public struct PropertyValues {
		/// <summary>
		/// Must stay the first, pointer-sized field so the layout matches the native struct's
		/// start.
		/// </summary>
		IntPtr property_name;

		public string PropertyName {
			get { return Marshal.PtrToStringUTF8 (property_name); }
		}
	}
}
