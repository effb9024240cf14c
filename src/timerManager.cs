/*
 * Runs one-shot callbacks after a number of seconds of game time. Update counts each timer down by
 * Time.deltaTime on a GameObject that GetInstance creates the first time it is asked for. addTimer
 * returns ids counting up from 1, and the callback gets its timer's id back with null userData.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls back once after some game time.
/// </summary>
public class timerManager : MonoBehaviour
{
    public delegate void TimerCallback(int timerID, object userData);

    class Timer
    {
        public int id;
        public float timeLeft;
        public TimerCallback callback;
    }

    static timerManager instance;
    List<Timer> timers = new List<Timer>();
    int lastID;

    public static timerManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameObject("timerManager").AddComponent<timerManager>();
        }
        return instance;
    }

    public int addTimer(float seconds, TimerCallback callback)
    {
        lastID++;
        timers.Add(new Timer { id = lastID, timeLeft = seconds, callback = callback });
        return lastID;
    }

    void Update()
    {
        // Looping over a copy lets callbacks add new timers while the list is walked. A timer
        // added with 0 seconds or fewer fires on the next Update.
        foreach (Timer timer in timers.ToArray())
        {
            timer.timeLeft -= Time.deltaTime;
            if (timer.timeLeft <= 0)
            {
                // The timer is removed before its callback runs, so each timer fires once.
                timers.Remove(timer);
                timer.callback(timer.id, null);
            }
        }
    }
}
