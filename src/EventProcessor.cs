/*
 * Keeps a lock-guarded queue of CallBackData that other threads fill through QueueEvent and that
 * Update drains on the main thread, oldest first, one callback per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJson;

public class EventProcessor : MonoBehaviour
{
    public static EventProcessor Instance;

    private List<CallBackData> callBackDataList;

    private object m_queueLock = new object();

    private void Awake()
    {
        EventProcessor.Instance = this;
    }

    public void QueueEvent(CallBackData callBackData)
    {
        lock (this.m_queueLock)
        {
            this.callBackDataList.Add(callBackData);
        }
    }

    private void Start()
    {
        // The list is created here, so QueueEvent needs Start to have run first.
        this.callBackDataList = new List<CallBackData>();
    }

    private void Update()
    {
        lock (this.m_queueLock)
        {
            if (this.callBackDataList.Count > 0)
            {
                Action<JsonObject> action = this.callBackDataList[0].action;
                JsonObject obj = this.callBackDataList[0].data;
                this.callBackDataList.RemoveAt(0);
                // The callback runs while the lock is held, so QueueEvent calls from other threads
                // wait until it returns.
                action.Invoke(obj);
            }
        }
    }
}
