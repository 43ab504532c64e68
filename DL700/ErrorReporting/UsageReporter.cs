/*
 * Posts text reports as one boundary-delimited body to the URL in the ErrorReportingUrl setting.
 * The two submit methods differ only in the file-name suffix. Both catch any failure and write
 * only its message to the console. The upload is synchronous: it writes the body, then waits for
 * the response and discards it.
 */
using System;
using System.IO;
using System.Net;
using System.Text;


namespace LORRIRIA.ErrorReporting
{
    public static class HTTPErrorReporter
    {
        private static string ERRPT_LOCATION => Properties.Settings.Default.ErrorReportingUrl;
        private const string CONTENT_TYPE = @"application/octet-stream";
        private const string PARAM_NAME = @"myfile";

        /// <summary>
        /// Submits the error report to the server for injestion and error collation
        /// Note: This function is synchonous, and latency makes it act a bit odd.
        /// </summary>
        /// <param name="reportFileString"></param>
        public static void SubmitErrorReport(string reportFileString)
        {
            try
            {
                string url = ERRPT_LOCATION;

                HttpUploadFile(url, reportFileString, (DateTime.Now.Ticks + @"_report_.txt"));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static void SubmitUsageStatistics(string reportFileString)
        {
            try
            {
                string url = ERRPT_LOCATION;

                HttpUploadFile(url, reportFileString, (DateTime.Now.Ticks + @"_diag_.txt"));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public static void HttpUploadFile(string url, string fileText, string file)
        {
            // The boundary is a run of dashes plus the current tick count in hex, so it changes
            // with the time of each call.
            string fileDateTag = @"-----------------------------" + DateTime.Now.Ticks.ToString("x");
            string boundary = fileDateTag;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            request.ContentType = CONTENT_TYPE + "; boundary=" + boundary;
            request.Method = "POST";
            request.KeepAlive = true;

            using (StreamWriter requestStreamWriter = new StreamWriter(request.GetRequestStream(), Encoding.UTF8))
            {
                requestStreamWriter.Write("\r\n--" + boundary + "\r\n");
                // The filename is the one the server receives, such as the tick count followed by
                // _report_.txt or _diag_.txt.
                requestStreamWriter.Write(string.Format("Content-Disposition: file; name=\"{0}\"; filename=\"{1}\"\r\n", PARAM_NAME, file));
                requestStreamWriter.Write("Content-Type: application/octet-stream\r\n\r\n");

                // The report text is written as UTF-8 between the part headers and the closing
                // boundary.
                requestStreamWriter.Write(fileText);

                requestStreamWriter.Write("\r\n--" + boundary + "--\r\n");
                requestStreamWriter.Close();
            }

            // GetResponse sends the request and blocks until the server answers; an error status
            // throws, and the submit methods catch it.
            using (WebResponse response = request.GetResponse())
            {
                using (Stream responseStream = response.GetResponseStream())
                {
                    return;
                }
            }
        }
    }
}
