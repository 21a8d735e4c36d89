// Stand-in for ActionHelper (the native host bridge's thread marshaller): a plain stand-in over the engine loop and the thread pool.
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// QueueOnU3DThread queues work that runs on the main loop at the next frame (drained by a hidden
/// ActionHelperRunner); QueueOnOtherThread runs work on a worker thread. An engine reset drops
/// queued work, and work queued later from a worker started before the reset is dropped too, so
/// one run's late host answers never reach the next.
/// </summary>
public class ActionHelper
{
    private static readonly ActionHelper instance = new ActionHelper();
    // Worker threads carry the run (reset count) they were started in.
    private static readonly AsyncLocal<int?> workerRun = new AsyncLocal<int?>();

    private readonly ConcurrentQueue<(Action<object> action, object state)> pending = new ConcurrentQueue<(Action<object> action, object state)>();
    private int run;
    private ActionHelperRunner runner;

    static ActionHelper()
    {
        Engine.OnReset += instance.OnEngineReset;
    }

    public static ActionHelper Instance
    {
        get { return instance; }
    }

    public void QueueOnU3DThread(Action<object> action, object state)
    {
        int? startedIn = workerRun.Value;
        if (startedIn.HasValue && startedIn.Value != run)
        {
            return;
        }
        if (!startedIn.HasValue)
        {
            EnsureRunner();
        }
        pending.Enqueue((action, state));
    }

    public void QueueOnOtherThread(Action<object> action, object state)
    {
        EnsureRunner();
        int startedIn = run;
        Task.Run(() =>
        {
            workerRun.Value = startedIn;
            try
            {
                action(state);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
    }

    /// <summary>Runs the work queued so far (called once a frame on the main loop).</summary>
    internal void RunPending()
    {
        int count = pending.Count;
        (Action<object> action, object state) item;
        for (int i = 0; i < count && pending.TryDequeue(out item); i++)
        {
            item.action(item.state);
        }
    }

    // Called on the main loop only (a worker never creates engine objects).
    private void EnsureRunner()
    {
        if (runner == null)
        {
            runner = new GameObject("ActionHelper").AddComponent<ActionHelperRunner>();
        }
    }

    private void OnEngineReset()
    {
        run++;
        runner = null;
        (Action<object> action, object state) item;
        while (pending.TryDequeue(out item))
        {
        }
    }
}
