using System;

namespace com.almevan.mobile.data
{
    /// <summary>
    /// The web pages the app shows. A resource named by a string array is an address, first in
    /// the array; one named by a string is a value the app keeps across restarts.
    /// </summary>
    public class ApplicationResource
    {
        public const String RESOURCE_HTML = "html";

        protected IApplication app;

        public ApplicationResource(IApplication app)
        {
            this.app = app;
        }

        public String getString(String name)
        {
            return (String)app.getPersistedValue(name);
        }

        public String getString(String[] resource)
        {
            return resource[0];
        }
    }
}
