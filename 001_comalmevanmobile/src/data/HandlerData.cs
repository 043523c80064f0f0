using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.data;
using com.almevan.mobile.ui;

namespace com.evderio.logistics.mobile.model
{
    /// <summary>
    /// What a screen and its handler share: the amount the screen shows to collect, and the
    /// screen's server requests by process code, as the action controller's design keeps them:
    /// the parameters of the next request and the answer of the last. The newest is the one the
    /// app sends with (IApplication.PassedData).
    /// </summary>
    public class HandlerData
    {
        public static HandlerData current = new HandlerData();

        public string costAmount;

        private Hashtable hParameters = new Hashtable();
        private String processCode;
        private HttpResult result;
        private bool bHandled = true;
        public FocusControl FocusControl;
        /// <summary>
        /// The dialog a refused request shows.
        /// </summary>
        public int errorDialogID = ApplicationData.DIALOG_HTTP_FAIL;

        public HandlerData()
        {
            current = this;
        }

        public void setRequestParameter(String name, String value)
        {
            hParameters.put(name, value);
        }

        /// <summary>
        /// Sends PROCESSCODE|SESSION|MANIFEST and a NAME=VALUE field for each parameter set since
        /// the last request; true when the server took it.
        /// </summary>
        public bool send(String code)
        {
            ApplicationData appData = ApplicationData.app.getData();
            System.Text.StringBuilder sb = new System.Text.StringBuilder(code + DataAccessor.STRING_DELIMITER + appData.UserGUID + DataAccessor.STRING_DELIMITER + appData.ManifestID);
            foreach (Object name in hParameters.Keys)
                sb.Append(DataAccessor.STRING_DELIMITER).Append(name).Append('=').Append(hParameters.get(name));
            hParameters.clear();
            processCode = code;
            result = ApplicationData.app.getDevice().sendHttp(appData.Server, sb.ToString());
            bHandled = succeeded();
            return bHandled;
        }

        private bool succeeded()
        {
            return result.httpException == null && result.statusCode >= 200 && result.statusCode < 300;
        }

        /// <summary>
        /// The answer of the last request when it was the code's and the server took it, else null.
        /// </summary>
        public String getAnswer(String code)
        {
            return code == processCode && succeeded() ? result.response : null;
        }

        /// <summary>
        /// Shows why the last request was refused, once; true when it was.
        /// </summary>
        public bool handleErrors()
        {
            if (bHandled)
                return result != null && !succeeded();
            bHandled = true;
            ApplicationData.app.showOkDialog(errorDialogID, processCode, result.httpException == null ? result.response : HttpHandler.MSG_CONNECT_FAILED);
            return true;
        }

        /// <summary>
        /// A refusal not shown yet.
        /// </summary>
        public bool isDirty()
        {
            return !bHandled;
        }
    }

    /// <summary>
    /// The field a request's answer puts the focus on.
    /// </summary>
    public class FocusControl
    {
        public PropertyContext PropertyContext;
    }

    public class PropertyContext
    {
        public IFocusable tfFocus;
    }
}

namespace com.almevan.mobile.data
{
    using com.evderio.logistics.mobile.model;

    /// <summary>
    /// The client of the action controller's design: its application is the app.
    /// </summary>
    public static class Client
    {
        public static IApplication Application
        {
            get { return ApplicationData.app; }
        }
    }

    /// <summary>
    /// A choice of a choice box: its name is the text shown, its value the data it stands for.
    /// </summary>
    public class NVPair
    {
        public String NameF;
        public Object Value;

        public NVPair(String name, Object value)
        {
            NameF = name;
            Value = value;
        }

        public override String ToString()
        {
            return NameF;
        }
    }
}
