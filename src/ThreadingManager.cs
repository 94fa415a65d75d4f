using System;
using System.Threading;
using UnityEngine;

public static class ThreadingManager
{
    private static int numThreads;

    public static int maxThreads = 8;

    public static int NumThreads
    {
        get
        {
            return numThreads;
        }
    }

    /// <summary>
    /// Blocks the calling thread, polling every millisecond, until fewer than maxThreads actions
    /// are running. Always returns null.
    /// </summary>
    public static Thread RunAsync(Action a)
    {
        while (ThreadingManager.numThreads >= ThreadingManager.maxThreads)
        {
            Thread.Sleep(1);
        }
        Interlocked.Increment(ref ThreadingManager.numThreads);
        ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadingManager.RunAction), a);
        return null;
    }

    public static void RunFunc(object func)
    {
        try
        {
            ((ThreadedFunc)func)();
        }
        catch
        {
            return;
        }
        finally
        {
            Interlocked.Decrement(ref ThreadingManager.numThreads);
        }
    }

    private static void RunAction(object action)
    {
        // The action's exceptions are swallowed. The finally still decrements the count, so a
        // failing action frees its slot.
        try
        {
            ((Action)action)();
        }
        catch
        {
            return;
        }
        finally
        {
            Interlocked.Decrement(ref ThreadingManager.numThreads);
        }
    }
}
