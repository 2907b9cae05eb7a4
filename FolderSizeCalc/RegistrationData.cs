/*
 * Turns a hash string into a dashed key of the same length, which the licence check compares
 * against the registry key.
 */
using System.Web.Security;
using Microsoft.Win32;

namespace FolderSizeCalc
{
	/// <summary>
	/// Builds the licence key format from a hash.
	/// </summary>
	public class RegistrationData
	{

		
		#region	Regenerate
		public static string Regenerate (string HASH)
		{
			string returnValue = "";
			
			int counter = 0;
			char c;
			foreach(char c_Loopvariable in HASH)
			{
				c = c_Loopvariable;
                // Dashes replace characters rather than being inserted, so "ABCDEFGH" becomes
                // "ABCDE-GH" and the F is lost.
                if (counter == 5 | counter == 11 | counter == 17 | counter == 23 | counter == 29)
				{
					returnValue += "-";
				}
				else
				{
					returnValue += c;
				}
				counter ++;
			}
			
			return returnValue;
		}
		#endregion
	}
}
