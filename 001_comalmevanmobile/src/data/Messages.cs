/*
 * Defines the requests and answers of the message service. Each request builds its string from a
 * fixed operation name, the session's UserGUID for the message operations, and the text it was
 * given. The answer is kept through setResponse and parsed on demand into a response object.
 * GetMessagesResponseMessage splits a poll answer into counts, an optional optimize message and
 * the text lines. GenerationalCarrierDataResponseMessage splits a carrier answer into its
 * signature fields.
 */
using System;
using com.almevan.compatibility.java;

namespace com.almevan.servicesapi.messages
{
    /// <summary>
    /// A request of the message service: its request string, after the driver's session, goes to
    /// the server, whose answer the message keeps.
    /// </summary>
    public abstract class RequestMessage
    {
        protected String request;
        protected String response;

        protected RequestMessage(String request)
        {
            this.request = request;
        }

        public abstract String getRequestString();

        public virtual void setResponse(String response)
        {
            this.response = response;
        }
    }

    public class GetMessagesRequestMessage : RequestMessage
    {
        public GetMessagesRequestMessage(String request) : base(request)
        {
        }

        public override String getRequestString()
        {
            // For the poll's "query", the string is getMessages|<UserGUID>|query. The GUID is read
            // each time the string is built.
            return "getMessages|" + com.almevan.mobile.data.ec.getApplicationData().UserGUID + "|" + request;
        }

        /// <summary>
        /// Parses the stored answer on every call, so when no response was set the parser fails in
        /// its Split.
        /// </summary>
        public GetMessagesResponseMessage getResponseMessage()
        {
            return new GetMessagesResponseMessage(response);
        }
    }

    public class WriteMessagesRequestMessage : RequestMessage
    {
        public WriteMessagesRequestMessage(String request) : base(request)
        {
        }

        public override String getRequestString()
        {
            return "writeMessages|" + com.almevan.mobile.data.ec.getApplicationData().UserGUID + "|" + request;
        }
    }

    /// <summary>
    /// First line: new jobs|new texts|unread texts|optimize message; then one line per text.
    /// </summary>
    public class GetMessagesResponseMessage
    {
        public Vector Texts = new Vector();
        public String OptimizeMessage;
        private int nNewJobs;
        private int nNewTexts;
        private int nUnreadTexts;

        public GetMessagesResponseMessage(String response)
        {
            // Lines are split on '\n' only, so a carriage return would stay at the end of each
            // line. For example, "2|1|0\nA\n\nB" gives counts 2, 1 and 0, no optimize message, and
            // the texts A and B.
            String[] lines = response.Split('\n');
            // The first line needs at least three numeric fields; fewer makes the index throw.
            String[] counts = lines[0].Split('|');
            nNewJobs = Integer.parseInt(counts[0]);
            nNewTexts = Integer.parseInt(counts[1]);
            nUnreadTexts = Integer.parseInt(counts[2]);
            OptimizeMessage = counts.Length > 3 ? counts[3] : null;
            for (int i = 1; i < lines.Length; i++)
                if (lines[i].Length > 0) Texts.addElement(lines[i]);
        }

        public int numNewJobs() { return nNewJobs; }
        public int numNewTexts() { return nNewTexts; }
        public int numUnreadTexts() { return nUnreadTexts; }
    }

    public class GenerationalCarrierDataRequestMessage : RequestMessage
    {
        public GenerationalCarrierDataRequestMessage(String request) : base(request)
        {
        }

        public override String getRequestString()
        {
            // Unlike the message requests, no UserGUID is added.
            return "carrierData|" + request;
        }

        public GenerationalCarrierDataResponseMessage getResponseMessage()
        {
            return new GenerationalCarrierDataResponseMessage(response);
        }
    }

    /// <summary>
    /// SIGNATUREREQUIRED|ANNOTATION: "1" when a delivery needs a signature, and the text that
    /// asks for it.
    /// </summary>
    public class GenerationalCarrierDataResponseMessage
    {
        public class CarrierDataResponse
        {
            public String MobileSignatureRequired;
            public String MobileSignatureAnnotation;
        }

        public CarrierDataResponse Data = new CarrierDataResponse();

        public GenerationalCarrierDataResponseMessage(String response)
        {
            // The answer is trimmed before it is split. For example, "1|Sign here\n" gives
            // required "1" and annotation "Sign here"; with no second field the annotation is
            // empty.
            String[] fields = response.Trim().Split('|');
            Data.MobileSignatureRequired = fields[0];
            Data.MobileSignatureAnnotation = fields.Length > 1 ? fields[1] : "";
        }
    }
}
