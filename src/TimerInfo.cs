/*
 * Holds per-timer state: a tick count, stop and delete flags, and the target object with its class
 * name; new timers start undeleted.
 */
using UnityEngine;



public class TimerInfo
{
    public long tick;
    public bool stop;
    public bool delete;
    public Object target;
    public string className;


    public TimerInfo(string className, Object target)
    {
        this.className = className;
        this.target = target;
        delete = false;
    }

}
