/*
 * Pairs an Action<object> with the argument to pass it when invoked later.
 */
using System;

public struct ParametricAction
{
    public Action<object> TheAction;
    public object Parameter;

    public ParametricAction(Action<object> action, object parameter)
    {
        TheAction = action;
        this.Parameter = parameter;
    }
}
