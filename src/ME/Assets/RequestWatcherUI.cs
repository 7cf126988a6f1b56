/*
 * Mirrors the running requests of a RequestActivity as a vertical list of RequestTaskUI rows.
 * While enabled it listens for requests being added and removed. Each addition takes a row from a
 * pool of hidden rows or clones the inactive template, and each removal hides rows and returns
 * them to the pool. After every change the running rows are restacked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ME.Assets
{
public class RequestWatcherUI : MonoBehaviour
{
    public RequestTaskUI template;
    public RequestActivity activity;
    /// <summary>
    /// Inactive rows kept for reuse; rows only move between this list and _running and are never
    /// destroyed here.
    /// </summary>
    private List<RequestTaskUI> _hidden = new List<RequestTaskUI>();
    private List<RequestTaskUI> _running = new List<RequestTaskUI>();

    private void Awake()
    {
        template.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        if (activity != null)
        {
            activity.RunningAdded += shared_RunningAdded;
            activity.RunningRemoved += shared_RunningRemoved;
        }
    }

    private void OnDisable()
    {
        if (activity != null)
        {
            activity.RunningAdded -= shared_RunningAdded;
            activity.RunningRemoved -= shared_RunningRemoved;
        }
    }

    /// <summary>
    /// Reuses the oldest pooled row, or clones the template into the same parent with its local
    /// position, scale and rotation, and activates the result in both cases.
    /// </summary>
    private RequestTaskUI _NewTask()
    {
        RequestTaskUI request;
        if (_hidden.Count > 0)
        {
            request = _hidden[0];
            _hidden.RemoveAt(0);
        }
        else
        {
            request = Instantiate(template.gameObject).GetComponent<RequestTaskUI>();
            request.transform.parent = template.transform.parent;
            request.transform.localPosition = template.transform.localPosition;
            request.transform.localScale = template.transform.localScale;
            request.transform.localRotation = template.transform.localRotation;
        }
        request.gameObject.SetActive(true);
        return request;
    }

    void shared_RunningAdded(object sender, EventArgs e)
    {
        Request request = sender as Request;
        if (request != null)
        {
            RequestTaskUI taskUI = _NewTask();
            taskUI.request = request;
            _running.Add(taskUI);
            SortTaskList();
        }
    }

    void shared_RunningRemoved(object sender, EventArgs e)
    {
        Request request = sender as Request;
        if (request != null)
        {
            int count = _running.Count;
            // The index only advances when nothing is removed, because RemoveAt shifts the next
            // row into slot i; rows whose request is already null are recycled as well.
            for (int i = 0; i < count;)
            {
                RequestTaskUI taskUI = _running[i];
                if(taskUI.request == null || taskUI.request == request)
                {
                    taskUI.request = null;
                    taskUI.gameObject.SetActive(false);
                    --count;
                    _running.RemoveAt(i);
                    _hidden.Add(taskUI);
                }
                else
                {
                    ++i;
                }
            }
            SortTaskList();
        }
    }

    /// <summary>
    /// Places rows 25 units apart going down: row 0 at y = -16, row 1 at -41, row 2 at -66, while x
    /// and z keep their current values.
    /// </summary>
    private void SortTaskList()
    {
        int length = _running.Count;
        float offset = 9f;
        for(int i=0; i<length; ++i)
        {
            RequestTaskUI taskUI = _running[i];
            Vector3 pos = taskUI.transform.localPosition;
            pos.y = offset -= 25;
            taskUI.transform.localPosition = pos;
        }
    }
}
}
