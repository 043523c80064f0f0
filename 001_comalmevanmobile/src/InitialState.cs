using com.almevan.mobile.data;
using com.almevan.mobile;

namespace com.almevan.mobile
{
    /// <summary>
    /// First state: start-up and renewal of the dynamic license (see INITIAL_STATE).
    /// </summary>
    public class InitialState : AbstractState
    {
        public override void enterState(object stateInput)
        {
            base.enterState(stateInput);

            ApplicationData appData = app.getData();
            appData.getAppState();
            appData.getUserPrefs();
            appData.getJobs();
            appData.getStops();
            appData.getEvents();
            appData.getPhotos();
            appData.getAdHoc();
            appData.getSelfAssign();
            appData.getSupFormEvents();
            appData.getSupFormAnswers();
            appData.getOrderDocsToSend();
            appData.getMiscData();
            // The scanner SDK's licence is renewed only while the SDK is in use.
            if (appData.bUseEvsanix)
                appData.getEvsanixLicense(this, null, 0);

            // The licence agreement comes first; each of its buttons leads on to the login.
            app.transitionState(this, StateMachine.EULA_STATE, new string[] { ApplicationData.EULA_URL, StateMachine.LOGIN_STATE.ToString() });
        }
    }
}
