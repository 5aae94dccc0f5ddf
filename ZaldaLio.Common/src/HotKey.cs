/*
 * Declares the Win32 hot key registration and removal calls, with a flags enum for combining
 * modifier keys.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZaldaLio.Common
{
	public class HotKey
	{
		/// <summary>
		/// Each value is a distinct bit, so Ctrl | Shift gives 6.
		/// </summary>
		[Flags]
		public enum KeyModifiers
		{
			None = 0,
			Alt = 1,
			Ctrl = 2,
			Shift = 4,
			WindowsKey = 8
		}

		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool RegisterHotKey(nint hWnd, int id, KeyModifiers fsModifiers, Keys vk);

		[DllImport("user32.dll", SetLastError = true)]
		public static extern bool UnregisterHotKey(nint hWnd, int id);
	}
}
