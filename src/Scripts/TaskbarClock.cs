/*
 * Shows the local time and short date in a text component, refreshed by a coroutine that Start
 * launches once. keepTime guards against starting twice and ends the loop when stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class TaskbarClock : MonoBehaviour
{
    private TextMeshProUGUI clockText;
    private bool keepTime = false;
    IEnumerator clockCoroutine;

    private void Awake()
    {
        clockText = GetComponent<TextMeshProUGUI>();
    }

    void Start()
    {
        StartTimeKeeping();
    }

    public void StartTimeKeeping()
    {
        if (keepTime)
            return;

        keepTime = true;
        clockCoroutine = TimeKeepingCoroutine();
        StartCoroutine(clockCoroutine);

    }

    public void StopKeepingTime()
    {
        if (!keepTime)
            return;

        if (clockCoroutine != null)
        {
            StopCoroutine(clockCoroutine);
            clockCoroutine = null;
        }
        keepTime = false;
    }

    private void SetTimeToCurrent()
    {
        // Format "h:mm tt" gives something like "3:07 PM"; "d" is the current culture's short
        // date.
        var time = string.Format("{0:h:mm tt}", DateTime.Now);
        var tempDate = DateTime.Today;
        var date = tempDate.ToString("d");

        clockText.text = time + "\n" + date;

    }

    private IEnumerator TimeKeepingCoroutine()
    {
        while (keepTime)
        {
            SetTimeToCurrent();
            // Waiting 61 minus the current second wakes just after the next minute: at 12:00:45 it
            // waits 16 seconds, until 12:01:01.
            yield return new WaitForSecondsRealtime(61-System.DateTime.Now.Second);
        }
    }
}
