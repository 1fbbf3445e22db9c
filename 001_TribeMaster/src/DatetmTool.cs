/*
 * Returns the current UTC time as seconds since the Unix epoch, rounded to the nearest whole
 * second.
 */
using System;

public class DatetmTool {

    /// <summary>
    /// 系统时间戳
    /// </summary>
    /// <returns></returns>
    public static long TimeStamp() {
        TimeSpan timeSpan = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
        return Convert.ToInt64(timeSpan.TotalSeconds);
    }
}
