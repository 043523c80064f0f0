/*
 * Gives every state the lifecycle the state machine drives. initState stores the app, ID and
 * config. enterState marks the state active and keeps its input. deinitState or exitState mark it
 * inactive, and exitState also returns whatever setStateOutput stored. ShutdownState runs the base
 * entry and then ends the process.
 */
using System;

namespace com.almevan.mobile
{
    public class ShutdownState : AbstractState
    {
        public override void enterState(object stateInput)
        {
            base.enterState(stateInput);

            // Collecting, waiting for finalizers and collecting again also reclaims objects that
            // finalizers released, before Environment.Exit(0) ends the process with code 0.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            System.Environment.Exit(0);
        }
    }

    public abstract class AbstractState : IState
    {
        protected IApplication app;
        protected int stateID;
        /// <summary>
        /// stateOutput survives deinitState and exitState, and the iOS state machine reads it
        /// through getStateOutput after deinitializing the state it leaves.
        /// </summary>
        protected Object stateConfig, stateInput, stateOutput;
        protected bool bActive;
        /// <summary>
        /// A state without a screen of its own shows this controller's empty view.
        /// </summary>
        public UIKit.UIViewController viewController = new ios.StateMachineIOS.MasterUIViewController();

        public virtual void initState(IApplication app, int stateID, object stateConfig)
        {
            Trace.WriteLine("Icss, initState()");

            this.app = app;
            this.stateID = stateID;
            this.stateConfig = stateConfig;
        }

        public virtual void enterState(object stateInput)
        {
            Trace.WriteLine("Icss, enterState()");

            bActive = true;
            this.stateInput = stateInput;

            if(stateInput != null)
            {
                Trace.WriteLine("Icss, enterState(), stateInput = " + stateInput);
            }
        }

        public virtual void deinitState()
        {
            Trace.WriteLine("Icss, deinitState()");

            bActive = false;
        }

        public virtual void setStateOutput(object output)
        {
            this.stateOutput = output;
        }

        public virtual int getStateID() { return stateID; }
        public virtual object exitState() { bActive = false; return stateOutput; }
        public virtual object getStateOutput() { return stateOutput; }
        public virtual bool isActive() { return bActive; }
    }
}
