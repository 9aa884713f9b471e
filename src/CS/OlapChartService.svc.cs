using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Syncfusion.JavaScript.Olap;
using Syncfusion.JavaScript;
using Syncfusion.Olap.Reports;

using System.Web.Script.Serialization;
using Syncfusion.Olap.Manager;
using System.Web;

namespace sample
{
  /// <summary>
  /// Allowed lets the service run whether or not the host enables ASP.NET compatibility mode.
  /// </summary>
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class OlapChartService : IOlapChartService
    {
        /// <summary>
        /// One serializer writes the outgoing custom object and parses the incoming one.
        /// </summary>
        JavaScriptSerializer serializer = new JavaScriptSerializer();
        

        OlapChart olapChart = new OlapChart();
        
        //You could also pass the connection errors, please find more help in the following url     
        //http://msdn.microsoft.com/en-us/library/ms141288(v=sql.110).aspx
        private static string connectionString = "Data Source=http://bi.syncfusion.com/olap/msmdpump.dll; Initial Catalog=Adventure Works DW 2008 SE;";
        /// <summary>
        /// Created with the instance so DrillOlapChart has a manager even when InitializeOlapChart
        /// was not called on this instance.
        /// </summary>
        OlapDataManager DataManager = new OlapDataManager(connectionString);

        public Dictionary<string, object> InitializeOlapChart(string action,string customObject)
        {
            // A fresh manager on each initialize discards any report left from earlier drilling.
            DataManager = new OlapDataManager(connectionString);
            //Getting the OlapReport using the code written in the function "OlapReport report = CreateOlapReport();" and sets to the DataManager for cube processing.
            DataManager.SetCurrentReport(CreateOlapReport());

            Dictionary<string, object> chartResult = new Dictionary<string, object>();
            Dictionary<string, string> customChartObject = new Dictionary<string, string>();
            customChartObject.Add("type", "Column");

            chartResult = olapChart.GetJsonData(action,DataManager); // Getting the result in JSON format
            // Dictionary.Add throws if GetJsonData already returned a "CustomObject" key. The
            // chart type is sent as a JSON string, for example {"type":"Column"}.
            chartResult.Add("CustomObject", serializer.Serialize(customChartObject)); // We can pass the custom object to the result to process while drilling
            
            return chartResult;
        }

        public Dictionary<string, object> DrillOlapChart(string action, string drilledSeries, string olapReport, string customObject)
        {
            //Here we are getting the OlapReport from the option "OlapReport" and deserialize OlapReport and set to the DataManager for querying the cube.
            DataManager.SetCurrentReport(Utils.DeserializeOlapReport(olapReport));
            //Here we can get the custom object from the client side as a serialized string paramter and deserialize the string into object
            object customData = serializer.Deserialize<object>(customObject);
            // drilledSeries tells GetJsonData which series to expand, and the report state comes
            // only from the deserialized olapReport.
            return olapChart.GetJsonData(action, DataManager,drilledSeries); // Getting the result in JSON format
        }
       

        /// <summary>
        /// Create the report for the slice board, tool strip UI and chart UI
        /// </summary>
        /// <returns></returns>
        OlapReport CreateOlapReport()
        {
            OlapReport olapReport = new OlapReport();
            olapReport.Name = "Default Report";
            //Set CurrentCubeName before updating other elements
            olapReport.CurrentCubeName = "Adventure Works";
            //Update Seriese
            //Create Customer CountryLevel
            DimensionElement customer = new DimensionElement { Name = "Customer" };
            // Both names must match a hierarchy and level in the cube set above.
            customer.AddLevel("Customer Geography", "Country");

            //Create MeasureElements
            MeasureElements measure = new MeasureElements();
            MeasureElementCollection measureElements = measure.Elements;
            measureElements.Add(new MeasureElement { Name = "Customer Count" });


            //Create Date FiscalLevel Add it to series
            DimensionElement date = new DimensionElement { Name = "Date" };
            date.AddLevel("Fiscal", "Fiscal Year");
            // Fiscal years become the chart series, while countries with the customer count form
            // the categories.
            olapReport.SeriesElements.Add(date);


            //Add categories
            olapReport.CategoricalElements.Add(customer);
            olapReport.CategoricalElements.Add(measure);
            return olapReport;
        }
        /// <summary>
        /// Same layout as CreateOlapReport but measuring Internet Sales Amount, and it leaves Name
        /// unset.
        /// </summary>
        OlapReport CreateInternetSalesReport()
        {
            OlapReport olapReport = new OlapReport();
            //Set CurrentCubeName before updating other elements
            olapReport.CurrentCubeName = "Adventure Works";
            //Create Customer CountryLevel and add it to categories
            DimensionElement customer = new DimensionElement { Name = "Customer" };
            customer.AddLevel("Customer Geography", "Country");
            olapReport.CategoricalElements.Add(customer);
            //Create MeasureElements
            MeasureElements item = new MeasureElements();
            MeasureElementCollection measureElements = item.Elements;
            measureElements.Add(new MeasureElement { Name = "Internet Sales Amount" });

            olapReport.CategoricalElements.Add(item);
            //Create Date FiscalLevel Add it to series
            DimensionElement date = new DimensionElement { Name = "Date" };
            date.AddLevel("Fiscal", "Fiscal Year");
            olapReport.SeriesElements.Add(date);

            return olapReport;
        }


    }
}
