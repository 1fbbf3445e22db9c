/*
 * Abstract base for event handling. Handle runs the subclass check and, only when it passes, shows
 * the form with OnClose as its close callback, stores the event and runs OnHandle. Closing the
 * form, for example through Finish, leads to OnClose. OnClose runs OnFinish, returns the stored
 * event to the manager through DelocEvent and clears it.
 */
using System;
using LitJson;
using UnityEngine;
using TribeMaster.Data;

namespace TribeMaster.Event
{
    public abstract class EventHandler
    {
        protected EventInfo _event_info;
        protected TribeInfo _tribe_info;
        protected FormControl _form_control;
        protected IEventManager _event_manager;

        public EventHandler(TribeInfo tribe, FormControl control, IEventManager manager)
        {
            _event_info = null;
            _tribe_info = tribe;
            _form_control = control;
            _event_manager = manager;
        }

        public bool Handle(EventInfo info)
        {
            // A failed check returns false before the form is shown or the event is stored, so
            // nothing is left to close or release.
            if (!OnCheck(info))
            {
                return false;
            }

            _form_control.Show(OnClose);
            _event_info = info;
            OnHandle(info);
            return true;
        }

        public void Finish()
        {
            _form_control.Close();
        }

        protected void OnClose()
        {
            OnFinish();
            // If OnClose runs while no event is stored, DelocEvent receives null.
            _event_manager.DelocEvent(_event_info);
            _event_info = null;
        }

        protected abstract bool OnCheck(EventInfo info);
        protected abstract void OnHandle(EventInfo info);
        protected abstract void OnFinish();
    }
}
