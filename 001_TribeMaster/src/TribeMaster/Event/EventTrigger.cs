/*
 * Base for triggers with a working flag: Work does nothing until Start sets the flag, and then
 * runs OnWork only when OnCheck returns true. Stop calls OnStop before clearing the flag.
 */
using LitJson;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public abstract class EventTrigger
    {
        private bool _is_work;
        protected TribeInfo _tribe_info;
        protected IEventManager _event_manager;

        public EventTrigger(TribeInfo tribe, IEventManager manager)
        {
            _is_work = false;
            _tribe_info = tribe;
            _event_manager = manager;
        }

        /// <summary>
        /// Setting IsWork directly toggles the flag without calling OnStart or OnStop.
        /// </summary>
        public bool IsWork
        {
            get
            {
                return _is_work;
            }
            set
            {
                _is_work = value;
            }
        }

        public void Start()
        {
            // The flag is set before OnStart, so a Work call made from OnStart already runs.
            _is_work = true;
            OnStart();
        }

        public void Work()
        {
            if (!_is_work)
            {
                return;
            }

            if (OnCheck())
            {
                OnWork();
            }
        }

        public void Stop()
        {
            OnStop();
            _is_work = false;
        }

        protected abstract void OnStart();
        protected abstract void OnWork();
        protected abstract void OnStop();
        protected abstract bool OnCheck();
    }
}
