// The report class the Crystal Reports designer would generate for CrystalReport1.rpt, cut down
// to what the plain stand-in engine in stubs/CrystalDecisions needs (not the real product).

using CrystalDecisions.CrystalReports.Engine;

namespace FolderSizeCalc
{
	/// <summary>
	/// The folder size report. Its design is CrystalReport1.rpt, embedded in the program as
	/// FolderSizeCalc.CrystalReport1.rpt.
	/// </summary>
	public class CrystalReport1 : ReportClass
	{
		public CrystalReport1()
		{
		}

		public override string ResourceName
		{
			get
			{
				return "CrystalReport1.rpt";
			}
			set
			{
				// Do nothing
			}
		}
	}
}
