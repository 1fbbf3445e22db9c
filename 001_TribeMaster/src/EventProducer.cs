/*
 * Fires named EventTriggers when the TimeManager date matches configured dates. Work first checks
 * the fixed dates in TriggerFixeds, then the random dates in _trigger_date. HandleYear and
 * HandleMonth re-roll those random dates from TriggerRand1s and TriggerRand2s. A trigger fires
 * through Start, Work and Stop in that order. Configuration entries are filtered by game mode: a
 * positive mode matches only that mode, a negative mode skips the mode equal to its absolute
 * value, and zero matches all modes. Triggers must be registered under the entry's key, or the
 * entry is logged as an error and skipped.
 */
using System.Collections.Generic;
using TribeMaster.Event;
using TribeMaster.Conf;
using UnityEngine;

public class EventProducer : IEventProducer
{
    /// <summary>
    /// year holds a divisor rather than a calendar year; the default -1 means every year, and month
    /// and day start at 1.
    /// </summary>
    protected class EventDate
    {
        public int year;
        public int month;
        public int day;
        public EventDate()
        {
            year = -1;
            month = 1;
            day = 1;
        }
        public EventDate(int year, int month, int day)
        {
            this.year = year;
            this.month = month;
            this.day = day;
        }
    }

    private TimeManager _time_manager;
    private Dictionary<string, EventTrigger> _trigger_dict;
    /// <summary>
    /// Random dates keyed by trigger key; HandleYear and HandleMonth write the same dictionary, so
    /// a key present in both tables keeps whichever was rolled last.
    /// </summary>
    private Dictionary<string, EventDate> _trigger_date;
    public EventProducer(TimeManager manager)
    {
        _time_manager = manager;
        _trigger_dict = new Dictionary<string, EventTrigger>();
        _trigger_date = new Dictionary<string, EventDate>();
    }

    public void Work()
    {
        WorkFixed();
        WorkRand();
    }

    public void HandleYear()
    {
        EventDate date;
        ConfManager manager = ConfManager.Instance;
        int mode = (int)GameControl.Instance.GameMode;
        foreach (TriggerRand1 info in manager.TriggerRand1s)
        {
            // Example: a mode of 2 runs only in mode 2, and a mode of -2 runs in every mode except
            // 2.
            if (info.mode > 0 && info.mode != mode) continue;
            if (info.mode < 0 && info.mode == -mode) continue;
            if (!_trigger_date.ContainsKey(info.key))
            {
                _trigger_date[info.key] = new EventDate();
            }

            date = _trigger_date[info.key];
            date.year = info.year;
            // Picks one month from the configured list; random_month must not be empty.
            date.month = info.random_month[manager.Random(0, info.random_month.Count)];
            // The day is drawn from manager.Random(2, days in month + 1), so for a 30-day month
            // the call is Random(2, 31).
            date.day = manager.Random(2, _time_manager.GetDayByMonth(date.month) + 1);
        }
    }

    public void HandleMonth()
    {
        EventDate date;
        ConfManager manager = ConfManager.Instance;
        int mode = (int)GameControl.Instance.GameMode;
        // Computed once for the current month and shared by every entry.
        int max_day = _time_manager.GetDayByMonth(_time_manager.CurrentMonth);
        foreach (TriggerRand2 info in manager.TriggerRand2s)
        {
            if (info.mode > 0 && info.mode != mode) continue;
            if (info.mode < 0 && info.mode == -mode) continue;
            if (!_trigger_date.ContainsKey(info.key))
            {
                _trigger_date[info.key] = new EventDate();
            }

            date = _trigger_date[info.key];
            date.year = info.year;
            date.month = _time_manager.CurrentMonth;
            // A month of -1 switches the trigger off for this month, since WorkRand fires only
            // when the current month equals date.month; the day then keeps its previous value.
            if (info.except_month.Contains(date.month))
            {
                date.month = -1;
            }
            else
            {
                date.day = manager.Random(2, max_day + 1);
            }
        }
    }

    private void WorkFixed()
    {
        EventTrigger trigger;
        int year = _time_manager.CurrentYear;
        int month = _time_manager.CurrentMonth;
        int day = _time_manager.CurrentDay;
        int mode = (int)GameControl.Instance.GameMode;
        foreach (TriggerFixed info in ConfManager.Instance.TriggerFixeds)
        {
            // Each entry has its own try, so one failing trigger is logged without stopping the
            // rest.
            try
            {
                if (info.mode > 0 && info.mode != mode) continue;
                if (info.mode < 0 && info.mode == -mode) continue;
                if (!_trigger_dict.ContainsKey(info.key))
                {
                    // Logs the configured key that has no registered trigger.
                    Debug.LogError(info.key);
                    continue;
                }
                // A positive year fires only in years divisible by it; for example, 3 fires in
                // years 3, 6 and 9. Zero or below means every year.
                if (info.year > 0 && year % info.year != 0)
                    continue;

                // Exact month and day match.
                if (month == info.month && day == info.day)
                {
                    trigger = _trigger_dict[info.key];
                    trigger.Start();
                    trigger.Work();
                    trigger.Stop();
                }
                else if (0 > info.month && day == info.day)
                {
                    trigger = _trigger_dict[info.key];
                    trigger.Start();
                    trigger.Work();
                    trigger.Stop();
                }
                else if (0 > info.month && 0 > info.day)
                {
                    trigger = _trigger_dict[info.key];
                    trigger.Start();
                    trigger.Work();
                    trigger.Stop();
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }

    private void WorkRand()
    {
        EventTrigger trigger;
        int year = _time_manager.CurrentYear;
        int month = _time_manager.CurrentMonth;
        int day = _time_manager.CurrentDay;
        foreach (var kv in _trigger_date)
        {
            try
            {
                if (!_trigger_dict.ContainsKey(kv.Key))
                {
                    Debug.LogError(kv.Key);
                    continue;
                }
                // Uses the same divisor rule as WorkFixed; the default year of -1 from EventDate
                // never filters.
                if (kv.Value.year > 0 && year % kv.Value.year != 0)
                {
                    continue;
                }

                if (month == kv.Value.month && day == kv.Value.day)
                {
                    trigger = _trigger_dict[kv.Key];
                    trigger.Start();
                    trigger.Work();
                    trigger.Stop();
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }

    public void Reset()
    {
        foreach (EventTrigger trigger in _trigger_dict.Values)
        {
            // Only clears IsWork; the rolled random dates in _trigger_date are kept.
            trigger.IsWork = false;
        }
    }

    public EventTrigger GetEventTrigger(string name)
    {
        if (!_trigger_dict.ContainsKey(name))
        {
            return null;
        }

        return _trigger_dict[name];
    }

    public void RegisterTrigger(string name, EventTrigger trigger)
    {
        // Registration overwrites any trigger already under the same name.
        _trigger_dict[name] = trigger;
    }

    public void UnRegisterTrigger(string name)
    {
        _trigger_dict.Remove(name);
    }
}
