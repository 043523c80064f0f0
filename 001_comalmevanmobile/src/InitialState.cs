using com.almevan.mobile.util;
using com.almevan.mobile;

namespace com.almevan.mobile
{
    /// <summary>
    /// First state: start-up and renewal of the dynamic license (see INITIAL_STATE).
    /// </summary>
    public class InitialState : IState
    {
        protected IApplication app;
        protected int stateID;
        protected object stateConfig;
        protected object stateInput;
        protected object stateOutput;
        protected bool bActive = false;

        public virtual void initState(IApplication app, int stateID, object stateConfig) { }
        public virtual void enterState(object stateInput) { }
        public virtual void deinitState() { }
        public virtual void setStateOutput(object output) { }

        public virtual int getStateID() { return stateID; }
        public virtual object exitState() { bActive = false; return stateOutput; }
        public virtual object getStateOutput() { return stateOutput; }
        public virtual bool isActive() { return bActive; }
    }
}
