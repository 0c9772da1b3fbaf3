// Stand-in for ComponentOne's C1Report (C1.Win.C1Report), not the vendor's report engine: the members the
// TORVORIX POS report viewer calls. Load reads a named layout of REPORT.xml in this stand-in's own plain form:
// <Reports><Report Name PageWidth PageHeight Margin FontSize><Header|Detail|Footer><Field Name Text Width Align
// Bold VisibleIf>[<Report> of a sub-report]</Field></Header|Detail|Footer></Report></Reports>.
// Header and Footer are drawn once (values of the first Recordset row), Detail once per row; "[Column]" or
// "[Column:format]" in a Text is that row's value; fields with a Width stand side by side on one line; VisibleIf
// names a column that must be set; <Report Name Base="other"/> reuses another layout. The pages
// are drawn on Document with System.Drawing and written as PDF by RenderToStream (PDFsharp).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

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
        /// <summary>
        /// Only a DataTable assigned here is drawn, and ConnectionString is never read, whereas the
        /// library's C1Report can fetch its rows itself from its connection string and record
        /// source.
        /// </summary>
        public object Recordset { get; set; }
    }

    public class Field
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public bool Visible { get; set; } = true;
        public C1Report Subreport { get; set; }
        internal float Width;
        internal string Align, VisibleIf;
        internal bool Bold;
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
        private class Item { public int Page; public float X, Y, Width; public string Text, Align; public bool Bold; }
        private class Pages { public List<Item> Items = new List<Item>(); public int Last; public float Y, Line; }

        private float _pageWidth = 612, _pageHeight = 792, _margin = 36, _fontSize = 9;
        private Pages _printing;
        private int _page;

        /// <summary>
        /// Setting this only stores the text, and layouts are read by Load alone, whereas the
        /// library's C1Report loads a report from a definition assigned here.
        /// </summary>
        public string ReportDefinition { get; set; }
        public string ReportName { get; set; }
        public DataSource DataSource { get; } = new DataSource();
        public SectionCollection Sections { get; private set; } = new SectionCollection();
        public PrintDocument Document { get; } = new PrintDocument();

        public C1Report()
        {
            Document.BeginPrint += (sender, e) => { _printing = Layout(); _page = 0; };
            Document.PrintPage += Document_PrintPage;
        }

        /// <summary>
        /// Fields can only be enumerated here, in Header, Detail, Footer order, whereas the
        /// library's Fields collection can also be indexed by field name.
        /// </summary>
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
            XmlDocument xml = new XmlDocument();
            xml.Load(fileName);
            string path = "/Reports/Report[@Name='{0}']";
            XmlElement report = xml.SelectSingleNode(string.Format(path, reportName)) as XmlElement;
            if (report != null && report.HasAttribute("Base"))
                report = xml.SelectSingleNode(string.Format(path, report.GetAttribute("Base"))) as XmlElement;
            if (report == null)
                throw new ArgumentException("The report '" + reportName + "' is not in " + fileName);
            Read(report);
            ReportName = reportName;
        }

        public void RenderToStream(Stream stream, FileFormatEnum format)
        {
            // Any format but PDF throws here, whereas the library's C1Report also renders other
            // formats such as a Metafile.
            if (format != FileFormatEnum.PDF)
                throw new NotSupportedException("This C1Report stand-in renders PDF only.");
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
            Pages pages = Layout();
            PdfDocument pdf = new PdfDocument();
            XFont regular = new XFont("Arial", _fontSize), bold = new XFont("Arial", _fontSize, XFontStyleEx.Bold);
            for (int n = 0; n <= pages.Last; n++)
            {
                PdfPage page = pdf.AddPage();
                page.Width = XUnit.FromPoint(_pageWidth);
                page.Height = XUnit.FromPoint(_pageHeight);
                using (XGraphics g = XGraphics.FromPdfPage(page))
                    foreach (Item i in pages.Items.FindAll(i => i.Page == n))
                    {
                        XRect box = new XRect(i.X, i.Y, i.Width, pages.Line);
                        g.Save();
                        g.IntersectClip(box);
                        g.DrawString(i.Text, i.Bold ? bold : regular, XBrushes.Black, box,
                            i.Align == "Right" ? XStringFormats.TopRight : i.Align == "Center" ? XStringFormats.TopCenter : XStringFormats.TopLeft);
                        g.Restore();
                    }
            }
            pdf.Save(stream, false);
        }

        private void Read(XmlElement report)
        {
            ReportName = report.GetAttribute("Name");
            Sections = new SectionCollection();
            _pageWidth = Number(report, "PageWidth", 612);
            _pageHeight = Number(report, "PageHeight", 792);
            _margin = Number(report, "Margin", 36);
            _fontSize = Number(report, "FontSize", 9);
            Section[] sections = { Sections.Header, Sections.Detail, Sections.Footer };
            string[] names = { "Header", "Detail", "Footer" };
            for (int s = 0; s < 3; s++)
                foreach (XmlElement e in report.SelectNodes(names[s] + "/Field"))
                {
                    Field field = new Field { Name = e.GetAttribute("Name"), Text = e.GetAttribute("Text"), Width = Number(e, "Width", 0),
                        Align = e.GetAttribute("Align"), Bold = e.GetAttribute("Bold") == "True", VisibleIf = e.GetAttribute("VisibleIf") };
                    if (e["Report"] != null)
                    {
                        field.Subreport = new C1Report();
                        field.Subreport.Read(e["Report"]);
                    }
                    sections[s].Fields.Add(field);
                }
        }

        private static float Number(XmlElement e, string name, float otherwise)
        {
            return e.HasAttribute(name) ? float.Parse(e.GetAttribute(name), CultureInfo.InvariantCulture) : otherwise;
        }

        private Pages Layout()
        {
            Pages pages = new Pages { Y = _margin, Line = _fontSize * 1.4f };
            Draw(pages, this);
            return pages;
        }

        // Places this report's sections, with the page geometry of the report being printed (root).
        private void Draw(Pages pages, C1Report root)
        {
            DataTable table = DataSource.Recordset as DataTable;
            DataRow first = table != null && table.Rows.Count > 0 ? table.Rows[0] : null;
            Draw(pages, root, Sections.Header.Fields, first);
            if (table != null)
                foreach (DataRow row in table.Rows)
                    Draw(pages, root, Sections.Detail.Fields, row);
            Draw(pages, root, Sections.Footer.Fields, first);
        }

        private static void Draw(Pages pages, C1Report root, List<Field> fields, DataRow row)
        {
            float x = 0, width = root._pageWidth - 2 * root._margin;
            foreach (Field field in fields)
            {
                if (!field.Visible || (field.VisibleIf.Length > 0 && !IsSet(row, field.VisibleIf)))
                    continue;
                if (x > 0 && (field.Width == 0 || x + field.Width > width))
                    x = NewLine(pages, root);
                if (field.Subreport != null)
                {
                    field.Subreport.Draw(pages, root);
                    continue;
                }
                string text = Regex.Replace(field.Text ?? string.Empty, @"\[(\w+)(:[^\]]*)?\]", m =>
                    row != null && row.Table.Columns.Contains(m.Groups[1].Value)
                    ? string.Format("{0" + m.Groups[2].Value + "}", row[m.Groups[1].Value]) : m.Value);
                foreach (string line in text.Replace("\r", string.Empty).Split('\n'))
                {
                    pages.Items.Add(new Item { Page = pages.Last, X = root._margin + x, Y = pages.Y, Width = field.Width > 0 ? field.Width : width,
                        Text = line, Align = field.Align, Bold = field.Bold });
                    x = field.Width > 0 ? x + field.Width : NewLine(pages, root);
                }
            }
            if (x > 0)
                NewLine(pages, root);
        }

        private static float NewLine(Pages pages, C1Report root)
        {
            pages.Y += pages.Line;
            if (pages.Y + pages.Line > root._pageHeight - root._margin)
            {
                pages.Last++;
                pages.Y = root._margin;
            }
            return 0;
        }

        private static bool IsSet(DataRow row, string column)
        {
            object value = row != null && row.Table.Columns.Contains(column) ? row[column] : DBNull.Value;
            return value is string ? ((string)value).Length > 0 : !(value is DBNull) && Convert.ToDouble(value) != 0;
        }

        private void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Mono lays text out in points wrongly on preview pages: there the points are scaled to the page's 1/100 inch
            float fontSize = _fontSize;
            if (((PrintDocument)sender).PrintController is PreviewPrintController)
            {
                e.Graphics.ScaleTransform(100f / 72, 100f / 72);
                fontSize = _fontSize * 72 / e.Graphics.DpiY;
            }
            else
                e.Graphics.PageUnit = GraphicsUnit.Point;
            using (Font regular = new Font(FontFamily.GenericSansSerif, fontSize))
            using (Font bold = new Font(FontFamily.GenericSansSerif, fontSize, FontStyle.Bold))
                foreach (Item i in _printing.Items.FindAll(i => i.Page == _page))
                    e.Graphics.DrawString(i.Text, i.Bold ? bold : regular, Brushes.Black, new RectangleF(i.X, i.Y, i.Width, _printing.Line),
                        new StringFormat(StringFormatFlags.NoWrap) { Alignment = i.Align == "Right" ? StringAlignment.Far : i.Align == "Center" ? StringAlignment.Center : StringAlignment.Near });
            e.HasMorePages = ++_page <= _printing.Last;
        }
    }
}
