/*
 * Declares the WCF contract for two chart operations returning string-keyed dictionaries, both
 * implemented by OlapChartService.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace sample
{
    [ServiceContract]
    public interface IOlapChartService
    {
        [OperationContract]
        Dictionary<string,object> InitializeOlapChart(string action,string customObject);

        /// <summary>
        /// The implementation deserializes olapReport and sets it as the current report before
        /// querying the drilled series.
        /// </summary>
        [OperationContract] 
        Dictionary<string, object> DrillOlapChart(string action, string drilledSeries, string olapReport, string customObject);

    }
}
