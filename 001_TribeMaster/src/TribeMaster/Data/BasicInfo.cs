using System.Collections;

namespace TribeMaster.Data
{
    /// <summary>
    /// 通用事件
    /// </summary>
    public delegate void NotifyEvent<T>(T info);

    /// <summary>
    /// 通用信息
    /// </summary>
    public abstract class BasicInfo
    {
        /// <summary>
        /// 初始化方法
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// 初始化方法
        /// </summary>
        public abstract void Init(Hashtable table);

        /// <summary>
        /// 打包方法
        /// </summary>
        public abstract Hashtable Pack();

        /// <summary>
        /// 通知事件
        /// </summary>
        protected void DoNotifyEvent<T>(NotifyEvent<T> notify_event, T info)
        {
            // A delegate with no subscribers is null, and invoking it directly would throw
            // NullReferenceException.
            if (notify_event != null)
            {
                notify_event(info);
            }
        }
    }
}
