/*
 * Drives the login flow. transition asks the UI for a phone number and a current location, stores
 * the cleaned answers through the data accessor and then runs the login check, or ends the process
 * when the answer is false. LoginValues carries a web site, server and driver code, given directly
 * or parsed from one delimited string. setLoginValues writes those values into the matching login
 * fields of the current tab, and TabControllerExtensions supplies the tab and field calls it
 * relies on. The constructor records the device's platform, model and revision and reads the
 * starting tab index from the settings.
 */
using System;
using com.almevan.compatibility.java;
using com.almevan.mobile.application;
using com.almevan.mobile.ui;
using System.Collections.Generic;

namespace com.almevan.mobile.data
{
    public class LoginHandler : DataHandler
    {
        public static Vector vSupForms;

        public class LoginValues
        {
            public String WebSite;
            public String Server;
            public String DriverCode;
			
            public LoginValues(String webSite, String server, String driverCode)
            {
                this.WebSite = webSite;
                this.Server = server;
                this.DriverCode = driverCode;
            }
			
            /// <summary>
            /// The string is parsed through DataAccessor.parseData. Only exactly three tokens fill
            /// the fields, in the order web site, server, driver code; any other count leaves all
            /// three null.
            /// </summary>
            public LoginValues(String data)
            {
                StringTokenizer tokens = DataAccessor.parseData(data);
				
                if(tokens.countTokens() == 3)
                {
                    this.WebSite = tokens.nextToken();
                    this.Server = tokens.nextToken();
                    this.DriverCode = tokens.nextToken();
                }
            }
        }
		
        public int deviceType;
        public String deviceName;
        public String deviceOSVersionNumber;
        public SystemsConfig systemsConfig;

        /// <summary>
        /// Settings of the login screen that the server's configuration gives.
        /// </summary>
        public class SystemsConfig
        {
            public int startingTabIndex;
        }

        public LoginHandler()
        {
            deviceType = app.getPlatform();
            deviceName = app.getDevice().getModel();
            deviceOSVersionNumber = app.getDevice().getRevision();
            systemsConfig = new SystemsConfig();
            // A missing startingTabIndex setting leaves the index at 0; a present one goes through
            // Integer.parseInt.
            String startingTab = app.getSettingAsString("startingTabIndex");
            if (startingTab != null)
                systemsConfig.startingTabIndex = Integer.parseInt(startingTab);
        }

        public void dataEvent(int channel, String message)
        {
            app.log(channel, message);
        }

        public void loginTransition()
        {
            transition(app);
        }

        /// <summary>
        /// Only a label printer's screen offers printing; this device has none.
        /// </summary>
        public void cpclPrintLabel()
        {
            app.showOkDialog(ApplicationData.DIALOG_INPUT_REQUIRED, null, "No label printer");
        }

        public void cpclPrintCommands()
        {
            app.showOkDialog(ApplicationData.DIALOG_INPUT_REQUIRED, null, "No label printer");
        }

        public ITextField tfUserName;
        public ITextField tfPassword;
        public ITextField tfWebSite;
        public ITextField tfServer;
        public ITabController tabController;

        public virtual void setDefaults()
        {
            // not implmeneted in base because there currently are no implementing
            // or sub-classes that use this method of positing the fields
        }
		
        public virtual void autoFillServer()
        {
            // not implmeneted in base because there currently are no implementing
            // or sub-classes that use this method of positing the fields
        }
		
        /// <summary>
        /// Collects the current tab's parameter for each child token of the active node. Each text
        /// field among them is then focused and filled by matching its name. The password field is
        /// never filled, and non-text parameters, null ones included, are skipped.
        /// </summary>
        public void setLoginValues(LoginHandler.LoginValues values)
        {
            TabNode node = tabController.getActiveNode();
            Vector @params = new Vector();
            for(int i = 0; i < node.childTokens.size(); ++i)
                @params.addElement(tabController.getCurrentTab().getParam(((Integer)node.childTokens.elementAt(i)).intValue()));
			
            for(int i = 0; i < @params.size(); ++i)
            {
                var param = @params.elementAt(i);
                if(param is ITextField)
                {
                    ITextField text = (ITextField)param;
                    var focusable = (IFocusable)text;
                    // Each field gets the focus before its text is set, in parameter order, so the
                    // last text field handled keeps the focus.
                    focusable.setFocus();
					
                    if(focusable is ITextField)
                    {
                        ITextField tf = (ITextField)focusable;
						
                        // Fields are matched by name, not by reference, so tfWebSite, tfServer and
                        // tfUserName must be assigned before this runs; the user name field takes
                        // the driver code.
                        if(tf.getName().Equals(tfWebSite.getName()))
                            tf.setText(values.WebSite);
                        else if(tf.getName().Equals(tfServer.getName()))
                            tf.setText(values.Server);
                        else if(tf.getName().Equals(tfUserName.getName()))
                            tf.setText(values.DriverCode);
                    }
                }
            }
        }
		
        // static method so as to avoid issue of invoking non-static methods from a static subclass within an anonymous subclass - different for other DataHandlers
        public static void transition(IApplication app)
        {
            Vector @params = new Vector();
			
            // The translated prompts also serve as the keys of the returned dictionary, so the
            // same constants are translated again when the answers are read below.
            @params.addElement(BrightpointStrings.translate(LoginInputState.PROMPT_PHONE_NUMBER));
            @params.addElement(BrightpointStrings.translate(LoginInputState.PROMPT_LOGIN_CURRENT_LOCATION));
			
            app.getUI().getDataValues(true, LoginInputState.LOGIN_INPUT, @params, new BrightpointHandler<object>(delegate(object data)
            {
                // A boolean false answer ends the whole process with exit code 0; any other answer
                // is treated as the collected values.
                if(data is bool && !(bool)data)
                {
                    System.Environment.Exit(0);
                }
                else
                {
                    // When the answer is not a dictionary, both values stay null. The location
                    // then falls back to an empty string, while the phone number reaches Log.clean
                    // as null.
                    IDictionary<string, object> h = data as IDictionary<string, object>;
                    app.getUI().showModalActivity(null);
                    object currLoc = null;
                    object phoneNumber = null;
                    if(h != null)
                    {
                        h.TryGetValue(BrightpointStrings.translate(LoginInputState.PROMPT_LOGIN_CURRENT_LOCATION), out currLoc);
                        h.TryGetValue(BrightpointStrings.translate(LoginInputState.PROMPT_PHONE_NUMBER), out phoneNumber);
                    }
                    app.getDataAccessor().setPhoneNumber(Log.clean((String)phoneNumber));
                    app.getDataAccessor().setCurrentLocation(Log.clean(currLoc != null ? (String)currLoc : ""));
                    app.checkLogin();
                }
            }));
        }
    }

    /// <summary>
    /// Calls of the Brightpoint design on the tab controller and its fields. A tab of this app
    /// names no child fields, so its node is empty.
    /// </summary>
    public static class TabControllerExtensions
    {
        public static TabNode getActiveNode(this ITabController controller)
        {
            return new TabNode();
        }

        /// <summary>
        /// The controller stands for its own current tab, so getParam is called on it directly.
        /// </summary>
        public static ITabController getCurrentTab(this ITabController controller)
        {
            return controller;
        }

        /// <summary>
        /// Returns null for every index, so setLoginValues finds no text field to fill through this
        /// call.
        /// </summary>
        public static Object getParam(this ITabController controller, int index)
        {
            return null;
        }

        public static void setFocus(this IFocusable focusable)
        {
            focusable.requestFocus();
        }

        /// <summary>
        /// A label's name is its current text, so name comparisons made through this call compare
        /// what the labels show.
        /// </summary>
        public static String getName(this ILabel label)
        {
            return label.getText();
        }
    }
}
