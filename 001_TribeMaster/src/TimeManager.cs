/*
 * Keeps the in-game date as year, month and day and advances it one day per Work call, raising
 * day, month and year events as each part rolls over. Month lengths follow the Gregorian calendar,
 * with February at 29 days in leap years. It also packs a date into one integer and back, and
 * counts the days in a year, in a month or left in the current year. Init sets the starting date;
 * the constructor leaves all three parts at 0.
 */
using System;
using System.Collections.Generic;
using TribeMaster.Base;
using TribeMaster.Conf;
using TribeMaster.Data;
using UnityEngine;

public class TimeManager : ITimeManager {

    //---------- 事件 ----------
    public event TimeEvent OnDayChange;
    public event TimeEvent OnMonthChange;
    public event TimeEvent OnYearChange;

    //---------- 属性 ----------
    private int _current_year;
    public int CurrentYear {
        get { 
            return _current_year;
        }
    }

    private int _current_month;
    public int CurrentMonth {
        get { 
            return _current_month;
        }
    }

    private int _current_day;
    public int CurrentDay {
        get { 
            return _current_day;
        }
    }

    /// <summary>
    /// Months with 31 days; December is one of them, so only this branch of IncreaseDay rolls the
    /// year over.
    /// </summary>
    private HashSet<int> _big_months;

    /// <summary>
    /// Months with 30 days; February is the month that is in neither set.
    /// </summary>
    private HashSet<int> _sma_months;

    //------------------------------------------------------------------//

    public TimeManager() {
        _current_year = 0;
        _current_month = 0;
        _current_day = 0;

        _big_months = new HashSet<int>();
        _sma_months = new HashSet<int>();

        _big_months.Add(1);
        _big_months.Add(3);
        _big_months.Add(5);
        _big_months.Add(7);
        _big_months.Add(8);
        _big_months.Add(10);
        _big_months.Add(12);

        _sma_months.Add(4);
        _sma_months.Add(6);
        _sma_months.Add(9);
        _sma_months.Add(11);
    }

    //------------------------------------------------------------------//

    public void Init(int year,int month,int day) { 
        _current_year = year;
        _current_month = month;
        _current_day = day;
    }

    public void Work() { 
        IncreaseDay();
    }

    //---------- 信息 ----------
    public int EncodeTime() {
        // Packs the date as yyyymmdd: year 12, month 3, day 7 gives 120307. DecodeTime splits it
        // back apart with division and remainder.
        return _current_year * 10000 + _current_month * 100 + _current_day;
    }

    public void DecodeTime(int time,out int year,out int month,out int day) { 
        year = time / 10000;
        month = time % 10000 / 100;
        day = time % 100;
    }

    public int GetDayByYear() {
        return GetDayByYear(_current_year);
    }

    public int GetDayByYear(int year) { 
        // Gregorian leap rule: divisible by 400, or by 4 but not by 100, so 2000 is a leap year
        // and 1900 is not.
        if(year % 400 == 0 || (year % 100 != 0 && year % 4 == 0)) { 
            return 366;
        }
        return 365;
    }

    public int GetDayByMonth() { 
        return GetDayByMonth(_current_year,_current_month);
    }

    public int GetDayByMonth(int month) { 
        return GetDayByMonth(_current_year,month);
    }

    public int GetDayByMonth(int year,int month) { 
        if(_big_months.Contains(month)) { 
            return 31;
        } else if(_sma_months.Contains(month)) { 
            return 30;
        } else if(year % 400 == 0 || (year % 100 != 0 && year % 4 == 0)) { 
            return 29;
        } else { 
            return 28;
        }
    }

    public int GetSurplusDay() { 
        // Days left in the year after today: on 15 November in a common year, 30 - 15 = 15, plus
        // 31 for December, gives 46.
        int result = GetDayByMonth(_current_month) - _current_day;
        // Later months take February's length from the current year.
        for(int i = _current_month + 1;i <= 12;i ++) { 
            result += GetDayByMonth(i);
        }
        return result;
    }

    //------------------------------------------------------------------//

    private void DoDayChange() { 
        if(OnDayChange != null) { 
            OnDayChange();
        }
    }

    private void DoMonthChange() { 
        if(OnMonthChange != null) { 
            OnMonthChange();
        }
    }

    private void DoYearChange() { 
        if(OnYearChange != null) { 
            OnYearChange();
        }
    }

    /// <summary>
    /// On a rollover, every date field is updated before any event fires, and events fire year,
    /// then month, then day, so listeners read the new date.
    /// </summary>
    private void IncreaseDay() { 
        if(_big_months.Contains(_current_month)) {
            if(_current_day + 1 > 31) { 
                if(_current_month + 1 > 12) { 
                    _current_year ++;
                    _current_month = 1;
                    _current_day = 1;
                    DoYearChange();
                    DoMonthChange();
                    DoDayChange();
                } else { 
                    _current_month ++;
                    _current_day = 1;
                    DoMonthChange();
                    DoDayChange();
                }
            } else { 
                _current_day ++;
                DoDayChange();
            }
        } else if(_sma_months.Contains(_current_month)) {
            if(_current_day + 1 > 30) { 
                _current_month ++;
                _current_day = 1;
                DoMonthChange();
                DoDayChange();
            } else { 
                _current_day ++;
                DoDayChange();
            }
        } else if(_current_year % 400 == 0 || (_current_year % 100 != 0 && _current_year % 4 == 0)) { 
            if(_current_day + 1 > 29) { 
                _current_month ++;
                _current_day = 1;
                DoMonthChange();
                DoDayChange();
            } else { 
                _current_day ++;
                DoDayChange();
            }
        } else {
            if(_current_day + 1 > 28) { 
                _current_month ++;
                _current_day = 1;
                DoMonthChange();
                DoDayChange();
            } else { 
                _current_day ++;
                DoDayChange();
            }
        }
    }

}
