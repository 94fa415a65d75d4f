using System;
using System.Threading;
using UnityEngine;

public static class ThreadingManager
{
    private static int numThreads;

    private static readonly object countLock = new object();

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
        // The check and the increment are made under one lock, so two callers cannot both take
        // the last slot.
        lock (ThreadingManager.countLock)
        {
            while (ThreadingManager.numThreads >= ThreadingManager.maxThreads)
            {
                Thread.Sleep(1);
            }
            Interlocked.Increment(ref ThreadingManager.numThreads);
        }
        ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadingManager.RunAction), a);
        return null;
    }

    public static void RunFunc(object func)
    {
        try
        {
            ((ThreadedFunc)func)();
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return;
        }
        finally
        {
            Interlocked.Decrement(ref ThreadingManager.numThreads);
        }
    }

    private static void RunAction(object action)
    {
        // The action's exceptions are logged. The finally still decrements the count, so a
        // failing action frees its slot.
        try
        {
            ((Action)action)();
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            return;
        }
        finally
        {
            Interlocked.Decrement(ref ThreadingManager.numThreads);
        }
    }
}
