// Stand-in for ComponentOne's C1Report (C1.Win.C1Report), not the vendor's report engine: the members the
// TORVORIX POS report viewer calls. Rendering of the report layouts comes with the receipts.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;

namespace C1.Win.C1Report
{
    public enum FileFormatEnum
    {
        Metafile,
        PDF
    }

    public class DataSource
    {
        public string ConnectionString { get; set; }
        public object Recordset { get; set; }
    }

    public class Field
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public C1Report Subreport { get; set; }
    }

    public class Section
    {
        public List<Field> Fields { get; } = new List<Field>();
    }

    public class SectionCollection
    {
        public Section Header { get; } = new Section();
        public Section Detail { get; } = new Section();
        public Section Footer { get; } = new Section();
    }

    public class C1Report : Component, ISupportInitialize
    {
        public string ReportDefinition { get; set; }
        public string ReportName { get; set; }
        public DataSource DataSource { get; } = new DataSource();
        public SectionCollection Sections { get; private set; } = new SectionCollection();
        public PrintDocument Document { get; } = new PrintDocument();

        public IEnumerable<Field> Fields
        {
            get
            {
                foreach (Section section in new Section[] { Sections.Header, Sections.Detail, Sections.Footer })
                    foreach (Field field in section.Fields)
                        yield return field;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Load(string fileName, string reportName)
        {
            ReportName = reportName;
            Sections = new SectionCollection();
        }

        public void RenderToStream(Stream stream, FileFormatEnum format)
        {
        }
    }
}
