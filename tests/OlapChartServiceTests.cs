/*
 * Checks OlapChartService both in process and through the HTTP host that Program starts, comparing
 * chart values with sums of the stub's fact rows; each drill call sends back the previous result's
 * OlapReport string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Web.Script.Serialization;
using Xunit;

namespace sample
{
    public class OlapChartServiceTests
    {
        // The chart's values by "series/category"
        static Dictionary<string, int> Chart(Dictionary<string, object> result)
        {
            // ChartData arrives as a JSON string, and ToDictionary throws on a repeated
            // series/category pair, so this assumes the chart has one measure.
            return new JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>((string)result["ChartData"])
                .ToDictionary(p => p["Series"] + "/" + p["Category"], p => (int)p["Value"]);
        }

        [Fact]
        public void InitializeSumsCustomerCountByCountryAndFiscalYear()
        {
            var result = new OlapChartService().InitializeOlapChart("initialize", "");
            // Fiscal years are the series and countries the categories: Australia FY 2007 sums its
            // two semester rows, 310 + 290 = 600.
            Assert.Equal(310 + 290, Chart(result)["FY 2007/Australia"]);
            Assert.Equal("{\"type\":\"Column\"}", result["CustomObject"]);
        }

        [Fact]
        public void DrillReplacesTheYearWithItsSemesters()
        {
            var service = new OlapChartService();
            var initial = service.InitializeOlapChart("initialize", "");
            var drilled = service.DrillOlapChart("drillDown", "FY 2007", (string)initial["OlapReport"], "");
            var chart = Chart(drilled);
            // FY 2007's semesters take its place in the same position, ahead of FY 2008.
            Assert.Equal(new[] { "H1 FY 2007", "H2 FY 2007", "FY 2008" }, chart.Keys.Select(k => k.Split('/')[0]).Distinct());
            Assert.Equal(Chart(initial)["FY 2007/Canada"], chart["H1 FY 2007/Canada"] + chart["H2 FY 2007/Canada"]);
            Assert.Equal(Chart(initial)["FY 2008/Canada"], chart["FY 2008/Canada"]);
            // The report that comes back keeps the drill; a malformed one is refused
            Assert.Equal(12, Chart(service.DrillOlapChart("drillDown", "FY 2008", (string)drilled["OlapReport"], "")).Count);
            Assert.ThrowsAny<Exception>(() => service.DrillOlapChart("drillDown", "FY 2007", "not a report", ""));
        }

        [Fact]
        public void ProgramServesInitializeOverHttp()
        {
            const string address = "http://127.0.0.1:18080/OlapChartService.svc";
            new Thread(() => Program.Main(new[] { address })) { IsBackground = true }.Start();
            var client = new ChannelFactory<IOlapChartService>(new BasicHttpBinding(), address).CreateChannel();
            // The host may not be open yet, so a CommunicationException is retried every 250 ms;
            // on attempt 20 the filter fails and the exception ends the test.
            for (int attempt = 1; ; attempt++)
                try
                {
                    // 875 = 420 + 455, the sum of Australia's two FY 2008 semester rows.
                    Assert.Equal(875, Chart(client.InitializeOlapChart("initialize", ""))["FY 2008/Australia"]);
                    return;
                }
                catch (CommunicationException) when (attempt < 20)
                {
                    Thread.Sleep(250);
                }
        }
    }
}
