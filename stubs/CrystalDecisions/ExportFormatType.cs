// A plain stand-in for SAP Crystal Reports' engine for this project (FolderSizeCalc), not the
// real product. Only the export formats the program uses, with the real product's values.

namespace CrystalDecisions.Shared
{
	public enum ExportFormatType
	{
		RichText = 2,
		WordForWindows = 3,
		Excel = 4,
		PortableDocFormat = 5
	}
}
