using System;
using com.almevan.mobile;

namespace com.almevan.mobile
{
    /// <summary>
    /// State entered when stored data is still in the database and the user tries to go elsewhere
    /// (see CHECK_SEND_DATA_STATE).
    /// </summary>
    public class CheckSendDataState : IState
    {
        protected IApplication app;
        protected int stateID;
        protected Object stateConfig;
        protected Object stateOutput;
        protected bool bActive = false;
        /// <summary>
        /// Carries whether the selected stop should be unselected. The static enterState overload
        /// takes it as a parameter.
        /// </summary>
        protected bool bUnselectStop = false;

        public virtual void initState(IApplication app, int stateID, Object stateConfig) { }
        public virtual void enterState(Object stateInput) { }
        public static void enterState(IApplication app, IState state, Object stateInput, bool bUnselectStop) { }
        public virtual void deinitState() { }
        public virtual void setStateOutput(Object stateOutput) { }

        public virtual int getStateID() { return stateID; }
        public virtual object exitState() { bActive = false; return stateOutput; }
        public virtual object getStateOutput() { return stateOutput; }
        public virtual bool isActive() { return bActive; }
    }
}
