/*
 * Base for per-tribe data parts: it keeps the owning TribeInfo and hooks day, month and year
 * handlers to its TimeManager, so subclasses override only the ticks they need.
 */
using TribeMaster.Base;

namespace TribeMaster.Data
{
    // 属性基类
    public abstract class CommonInfo : BasicInfo
    {
        protected TribeInfo _tribe_info;

        // 构造函数
        public CommonInfo(TribeInfo tribe)
        {
            _tribe_info = tribe;

            // 添加时间事件
            _tribe_info.TimeManager.OnDayChange += Dayhandle;
            _tribe_info.TimeManager.OnMonthChange += MonthHandle;
            _tribe_info.TimeManager.OnYearChange += YearHandle;
        }

        // 日变化事件（子类可重写）
        protected virtual void Dayhandle() { }

        // 月变化事件（子类可重写）
        protected virtual void MonthHandle() { }

        // 年变化事件（子类可重写）
        protected virtual void YearHandle() { }
    }
}
