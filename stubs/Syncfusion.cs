// Stand-in for Syncfusion's OLAP libraries (the members the service calls) and for the Adventure Works cube:
// a small fact table in code. Nothing connects to the server that the connection string names.
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using Syncfusion.Olap.Manager;
using Syncfusion.Olap.Reports;

namespace Syncfusion.Olap.Reports
{
    public class OlapReport
    {
        public string Name;
        public string CurrentCubeName;
        public ReportElements SeriesElements = new ReportElements();
        public ReportElements CategoricalElements = new ReportElements();
    }

    public class ReportElements
    {
        public List<DimensionElement> Dimensions = new List<DimensionElement>();
        public List<MeasureElement> Measures = new List<MeasureElement>();
        public void Add(DimensionElement element) { Dimensions.Add(element); }
        public void Add(MeasureElements element) { Measures.AddRange(element.Elements); }
    }

    public class DimensionElement
    {
        public string Name;
        public string Level;
        public List<string> DrilledMembers = new List<string>();
        /// <summary>
        /// This stub keeps only the level name and ignores hierarchyName, while Syncfusion's
        /// DimensionElement records the level under the named hierarchy.
        /// </summary>
        public void AddLevel(string hierarchyName, string levelName) { Level = levelName; }
    }

    public class MeasureElements
    {
        public MeasureElementCollection Elements = new MeasureElementCollection();
    }

    public class MeasureElementCollection : List<MeasureElement> { }

    public class MeasureElement
    {
        public string Name;
    }
}

namespace Syncfusion.Olap.Manager
{
    public class OlapDataManager
    {
        static readonly string[] Columns = { "Country", "Fiscal Year", "Fiscal Semester", "Customer Count", "Internet Sales Amount" };

        // The cube's fact rows
        static readonly Dictionary<string, string>[] Facts = @"Australia|FY 2007|H1 FY 2007|310|10205
Australia|FY 2007|H2 FY 2007|290|9802
Australia|FY 2008|H1 FY 2008|420|14103
Australia|FY 2008|H2 FY 2008|455|15021
Canada|FY 2007|H1 FY 2007|120|3104
Canada|FY 2007|H2 FY 2007|135|3259
Canada|FY 2008|H1 FY 2008|210|4027
Canada|FY 2008|H2 FY 2008|198|3981
France|FY 2007|H1 FY 2007|95|2806
France|FY 2007|H2 FY 2007|104|3012
France|FY 2008|H1 FY 2008|160|4508
France|FY 2008|H2 FY 2008|171|4703".Split('\n').Select(f => Columns.Zip(f.Split('|'), (c, v) => new { c, v }).ToDictionary(p => p.c, p => p.v)).ToArray();

        // The next level of each level that has one, in the Fiscal hierarchy
        static readonly Dictionary<string, string> NextLevel = new Dictionary<string, string> { { "Fiscal Year", "Fiscal Semester" } };

        public OlapDataManager(string connectionString) { }

        public OlapReport CurrentReport { get; private set; }

        public void SetCurrentReport(OlapReport report) { CurrentReport = report; }

        // The members of the element's level, each drilled member replaced by its children at the next level
        public IEnumerable<(string Level, string Name)> Members(DimensionElement element)
        {
            string level = element.Level;
            foreach (string name in Facts.Select(r => r[level]).Distinct())
                if (NextLevel.ContainsKey(level) && element.DrilledMembers.Contains(name))
                    foreach (string child in Facts.Where(r => r[level] == name).Select(r => r[NextLevel[level]]).Distinct())
                        yield return (NextLevel[level], child);
                else
                    yield return (level, name);
        }

        // The measure summed over the fact rows that hold all the members
        public int Cell(string measure, params (string Level, string Name)[] members)
        {
            return Facts.Where(r => members.All(m => r[m.Level] == m.Name)).Sum(r => int.Parse(r[measure]));
        }
    }
}

namespace Syncfusion.JavaScript.Olap
{
    public class OlapChart
    {
        // The chart's data, a point for each series member, category member and measure, and the report
        public Dictionary<string, object> GetJsonData(string action, OlapDataManager dataManager, string drilledSeries = null)
        {
            OlapReport report = dataManager.CurrentReport;
            if (drilledSeries != null)
                report.SeriesElements.Dimensions.ForEach(d => d.DrilledMembers.Add(drilledSeries));
            var points = from series in report.SeriesElements.Dimensions.SelectMany(dataManager.Members)
                         from category in report.CategoricalElements.Dimensions.SelectMany(dataManager.Members)
                         from measure in report.CategoricalElements.Measures
                         select new { Series = series.Name, Category = category.Name, Measure = measure.Name, Value = dataManager.Cell(measure.Name, category, series) };
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return new Dictionary<string, object> { { "ChartData", serializer.Serialize(points) }, { "OlapReport", serializer.Serialize(report) } };
        }
    }
}

namespace Syncfusion.JavaScript
{
    public static class Utils
    {
        public static OlapReport DeserializeOlapReport(string olapReport)
        {
            return new JavaScriptSerializer().Deserialize<OlapReport>(olapReport);
        }
    }
}
