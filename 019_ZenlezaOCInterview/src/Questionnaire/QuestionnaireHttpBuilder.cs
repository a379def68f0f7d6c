/*
 * Sends a questionnaire to a server as XML over an HTTP POST, while reading one back only throws.
 * The destination URL is built first, then the questionnaire is turned into XML and written to the
 * request, and a response status other than OK throws.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using Zenleza.OC.Interview.Questionnaire;

namespace Zenleza.OC.Interview.Questionnaire
{
    /// <summary>
    /// Creates questionnaire builders based on HTTP requests
    /// </summary>
    [Obsolete("The Http builder is no longer used. It has been replaced with the WebServiceBuilder", true)]
    public class QuestionnaireHttpBuilder
    {
        /// <summary>
        /// Read in a questionnaire from a http XML document.
        /// </summary>
        public Questionnaire GetFromHttp(string questionnaireName, string serverName)
        {
            throw new Exception("Not implemented");
        }

        public void SendToHttp(Questionnaire questionnaire, string destinationServer, bool overwrite)
        {
            if (destinationServer.Length < 4 || destinationServer.Substring(0, 4).ToUpper(System.Globalization.CultureInfo.CreateSpecificCulture("en")) != "HTTP")
            {
                destinationServer = "http://" + destinationServer;
            }

            // The slash makes the import file name a path segment rather than part of the host.
            if (!destinationServer.EndsWith("/"))
                destinationServer += "/";

            destinationServer += Settings.QuestionnaireImportFile;

            if (overwrite)
                destinationServer += "?overwrite=1";

            QuestionnaireXmlBuilder builder = new QuestionnaireXmlBuilder();
            XmlDocument document = builder.GenerateXmlDocument(questionnaire);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(destinationServer);
            request.ContentType = "text/xml";
            request.Method = "POST";
            // Chunked sending lets the document stream out without a known content length.
            request.SendChunked = true;
            using (Stream output = request.GetRequestStream())
            {
                document.Save(output);
            }

            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                // GetResponse already throws WebException on error statuses, so this also rejects
                // successes such as 201.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    // Throw an exception
                    throw new Exception("error posting questionnaire xml to dest server");
                }
            }
        }
    }
}
