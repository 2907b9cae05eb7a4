// A plain stand-in for SAP Crystal Reports' engine for this project (FolderSizeCalc), not the
// real product. It reads a small XML design embedded beside the report class and renders the
// bound data as plain text: to a file for ExportToDisk, and to a file per job in the Printer
// folder beside the program for PrintToPrinter.

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
	/// <summary>
	/// Base of a designed report. The design is the embedded resource of the derived class's
	/// assembly whose name ends with "." + ResourceName, read on first use.
	/// </summary>
	public class ReportClass
	{
		private const int RowsPerPage = 40;
		private string resourceName;
		private ReportDefinition reportDefinition;
		private Database database;

		public virtual string ResourceName
		{
			get { return resourceName; }
			set { resourceName = value; }
		}

		public ReportDefinition ReportDefinition
		{
			get { LoadDesign(); return reportDefinition; }
		}

		public Database Database
		{
			get { LoadDesign(); return database; }
		}

		/// <summary>
		/// Writes the whole report (text objects, then a tab separated line per data row) to the file.
		/// </summary>
		public void ExportToDisk(ExportFormatType formatType, string fileName)
		{
			if (!Enum.IsDefined(typeof(ExportFormatType), formatType))
			{
				throw new ArgumentException("Unknown export format: " + formatType, "formatType");
			}
			List<string> lines = HeaderLines();
			lines.AddRange(DataLines());
			File.WriteAllLines(fileName, lines);
		}

		/// <summary>
		/// Writes one print job, pages startPageN to endPageN (0 for the first or last page), nCopies
		/// times, collated (1,2,3,1,2,3) or not (1,1,2,2,3,3), to a new file in the Printer folder.
		/// Pages are separated by a form feed. Fewer than one copy prints one.
		/// </summary>
		public void PrintToPrinter(int nCopies, bool collated, int startPageN, int endPageN)
		{
			List<string> header = HeaderLines();
			List<string> rows = DataLines();
			int pageCount = Math.Max(1, (rows.Count + RowsPerPage - 1) / RowsPerPage);
			int first = Math.Min(Math.Max(startPageN, 1), pageCount);
			int last = endPageN < 1 ? pageCount : Math.Min(endPageN, pageCount);
			if (first > last)
			{
				throw new ArgumentOutOfRangeException("startPageN", "Invalid page range: " + startPageN + " to " + endPageN + ".");
			}

			int copies = Math.Max(1, nCopies);
			int count = last - first + 1;
			IEnumerable<int> order = collated
				? Enumerable.Range(0, copies).SelectMany(copy => Enumerable.Range(first, count))
				: Enumerable.Range(first, count).SelectMany(page => Enumerable.Repeat(page, copies));
			List<string> pages = new List<string>();
			foreach (int page in order)
			{
				List<string> lines = new List<string>(header);
				lines.Add("Page " + page + " of " + pageCount);
				lines.AddRange(rows.Skip((page - 1) * RowsPerPage).Take(RowsPerPage));
				pages.Add(string.Join(Environment.NewLine, lines) + Environment.NewLine);
			}
			WritePrintJob(string.Join("\f", pages));
		}

		private static void WritePrintJob(string text)
		{
			string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Printer");
			Directory.CreateDirectory(folder);
			string stamp = DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
			for (int number = 1; ; number++)
			{
				// CreateNew fails if the name is taken, so two jobs never share a file.
				string path = Path.Combine(folder, "PrintJob_" + stamp + "_" + number.ToString("000", CultureInfo.InvariantCulture) + ".txt");
				try
				{
					using (StreamWriter writer = new StreamWriter(new FileStream(path, FileMode.CreateNew)))
					{
						writer.Write(text);
					}
					return;
				}
				catch (IOException) when (File.Exists(path))
				{
				}
			}
		}

		private List<string> HeaderLines()
		{
			return ReportDefinition.Sections.Items.SelectMany(section => section.ReportObjects.Items)
				.OfType<TextObject>().Select(text => text.Text ?? "").ToList();
		}

		private List<string> DataLines()
		{
			List<string> lines = new List<string>();
			foreach (Table table in Database.Tables.Items.Where(table => table.DataSource != null))
			{
				foreach (DataRow row in table.DataSource.Rows)
				{
					if (row.RowState != DataRowState.Deleted)
					{
						lines.Add(string.Join("\t", table.Fields.Select(field => FormatValue(row[field]))));
					}
				}
			}
			return lines;
		}

		private static string FormatValue(object value)
		{
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : Convert.ToString(value);
		}

		private void LoadDesign()
		{
			if (reportDefinition != null)
			{
				return;
			}
			Assembly assembly = GetType().Assembly;
			string name = string.IsNullOrEmpty(ResourceName) ? null
				: assembly.GetManifestResourceNames().FirstOrDefault(resource => resource.EndsWith("." + ResourceName, StringComparison.Ordinal));
			if (name == null)
			{
				throw new InvalidOperationException("The report design '" + ResourceName + "' is not embedded in " + assembly.GetName().Name + ".");
			}
			XmlDocument design = new XmlDocument();
			using (Stream stream = assembly.GetManifestResourceStream(name))
			{
				design.Load(stream);
			}

			ReportDefinition newDefinition = new ReportDefinition();
			foreach (XmlElement sectionNode in design.SelectNodes("/Report/Section"))
			{
				Section section = new Section();
				foreach (XmlElement textNode in sectionNode.SelectNodes("TextObject"))
				{
					section.ReportObjects.Add(textNode.GetAttribute("Name"), new TextObject { Text = textNode.GetAttribute("Text") });
				}
				newDefinition.Sections.Add(sectionNode.GetAttribute("Name"), section);
			}
			Database newDatabase = new Database();
			foreach (XmlElement tableNode in design.SelectNodes("/Report/Table"))
			{
				Table table = new Table();
				foreach (XmlElement fieldNode in tableNode.SelectNodes("Field"))
				{
					table.Fields.Add(fieldNode.GetAttribute("Name"));
				}
				newDatabase.Tables.Add(tableNode.GetAttribute("Name"), table);
			}
			database = newDatabase;
			reportDefinition = newDefinition;
		}
	}

	/// <summary>
	/// Items of a report looked up by their design name. A name not in the design throws.
	/// </summary>
	public class NamedCollection<T>
	{
		private readonly List<string> names = new List<string>();
		private readonly List<T> items = new List<T>();

		public T this[string name]
		{
			get
			{
				int index = names.IndexOf(name);
				if (index < 0)
				{
					throw new ArgumentException("Invalid index: the report has no " + typeof(T).Name + " named '" + name + "'.", "name");
				}
				return items[index];
			}
		}

		internal IEnumerable<T> Items
		{
			get { return items; }
		}

		internal void Add(string name, T item)
		{
			names.Add(name);
			items.Add(item);
		}
	}

	public class ReportDefinition
	{
		public NamedCollection<Section> Sections { get; } = new NamedCollection<Section>();
	}

	public class Section
	{
		public NamedCollection<ReportObject> ReportObjects { get; } = new NamedCollection<ReportObject>();
	}

	public class ReportObject
	{
	}

	public class TextObject : ReportObject
	{
		public string Text { get; set; }
	}

	public class Database
	{
		public NamedCollection<Table> Tables { get; } = new NamedCollection<Table>();
	}

	public class Table
	{
		internal DataTable DataSource { get; private set; }
		internal List<string> Fields { get; } = new List<string>();

		public void SetDataSource(DataTable dataTable)
		{
			DataSource = dataTable;
		}
	}
}
