/*
 * Contract for a state-machine state: initialised with the app, its ID and config, entered with
 * input, and exited returning an output object.
 */
using System;

namespace com.almevan.mobile
{
	public interface IState
	{
        int getStateID();
        void initState(IApplication app, int stateID, Object stateConfig);
        void enterState(Object stateInput);
        Object exitState();
        void deinitState();
        Object getStateOutput();
        void setStateOutput(Object stateOutput);
        bool isActive();
	}
}
