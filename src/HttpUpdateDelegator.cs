/*
 * Polls pending async requests once per frame and fires their callbacks on Unity's main thread.
 * getInstance finds an existing delegator in the scene or creates one that survives scene loads.
 * addRequest queues a request, and Update calls back and drops each request whose response has
 * arrived.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HttpUpdateDelegator : MonoBehaviour
{
    private static HttpUpdateDelegator instance = null;
    private List<AsyncHttpRequest> m_efAsyncHttpRequestList = new List<AsyncHttpRequest>();
    private List<AsyncHttpRequest> m_efAsyncHttpRequestRemoveList = new List<AsyncHttpRequest>();

    public static HttpUpdateDelegator getInstance()
    {
        // The scene is searched on every call, even when instance is already set.
        instance = UnityEngine.Object.FindObjectOfType(typeof(HttpUpdateDelegator)) as HttpUpdateDelegator;
        if (instance == null)
        {
            GameObject go = new GameObject("HttpUpdateDelegator");
            UnityEngine.Object.DontDestroyOnLoad(go);
            instance = go.AddComponent<HttpUpdateDelegator>();
        }
        return instance;
    }

    public void addRequest(AsyncHttpRequest request)
    {
        this.m_efAsyncHttpRequestList.Add(request);
    }

    private void Update()
    {
        // The count is taken before the loop, so a request added by a callback waits until the
        // next frame.
        int count = this.m_efAsyncHttpRequestList.Count;
        for (int i = 0; i < count; i++)
        {
            AsyncHttpRequest request = this.m_efAsyncHttpRequestList[i];
            if (request.m_sendData.efResponse != null)
            {
                request.m_callback(request, request.m_sendData.efResponse);
                this.m_efAsyncHttpRequestRemoveList.Add(request);
            }
        }
        // Removal goes through a second list so the main list is not changed while it is being
        // indexed.
        foreach (AsyncHttpRequest request2 in this.m_efAsyncHttpRequestRemoveList)
        {
            this.m_efAsyncHttpRequestList.Remove(request2);
        }
        if (this.m_efAsyncHttpRequestRemoveList.Count > 0)
        {
            this.m_efAsyncHttpRequestRemoveList.Clear();
        }
    }
}
