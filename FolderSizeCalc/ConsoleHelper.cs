using System;
using System.Runtime.InteropServices;

namespace FolderSizeCalc
{
	/// <summary>
	/// Gives the unattended run a console: its parent's, or a new one.
	/// </summary>
	public class ConsoleHelper
	{
		private const UInt32 ATTACH_PARENT_PROCESS = 0xFFFFFFFF;

		[DllImport("kernel32.dll")]
		private static extern Boolean AllocConsole();

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool AttachConsole(UInt32 pid);

		public static void CallConsole()
		{
			if (!AttachConsole(ATTACH_PARENT_PROCESS))
			{
				AllocConsole();
			}
		}
	}
}
