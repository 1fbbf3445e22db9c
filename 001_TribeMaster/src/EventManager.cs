/*
 * Queues events and, when Work is called, pauses the stage and runs a task that dequeues each
 * event and passes it to the handler registered under the event's name. A handler that returns
 * true pauses the task. DelocEvent recycles the finished EventInfo and resumes the task, which
 * then waits the stage's popup interval before taking the next event. When the task ends,
 * WorkFinish resumes the stage. EventInfo objects are pooled: AllocEvent reuses freed ones, and
 * Reset and DelocEvent return them to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using TribeMaster.Event;
using UnityEngine;

public class EventManager : IEventManager
{
    /// <summary>
    /// The event currently being handled; Stop and DelocEvent read or clear it, and it is null
    /// between events.
    /// </summary>
    private EventInfo _handle_event = null;
    private TaskService.Task _work_task;
    private StageManager _stage_manager;

    private Queue<EventInfo> _use_event_queue;
    private Queue<EventInfo> _free_event_queue;

    private Dictionary<string, EventHandler> _handler_dict;

    public EventManager(StageManager manager)
    {
        _stage_manager = manager;
        _use_event_queue = new Queue<EventInfo>();
        _free_event_queue = new Queue<EventInfo>();
        _handler_dict = new Dictionary<string, EventHandler>();
        _work_task = TaskService.Instance.CreateTask(WorkThread, WorkFinish, false);
    }

    public void Work()
    {
        // With no events the task is not started, so the stage is not paused either.
        if (_use_event_queue.Count == 0) return;
        _stage_manager.PauseWork();
        _work_task.Start();
    }

    public void Stop()
    {
        _work_task.Stop();
        if (_handle_event != null)
        {
            // Looked up again by name, so a handler unregistered mid-event is not finished here.
            EventHandler handler = GetEventHandler(_handle_event._name);
            // Lets the handler of the event in progress close itself when the task is stopped
            // mid-event; an event with no handler has nothing to close.
            handler?.Finish();
        }

    }

    private IEnumerator WorkThread()
    {
        // Defers processing by one frame after Start.
        yield return null;
        // Read once per run, so a change to PopupInter takes effect on the next Work call.
        float inter_time = _stage_manager.PopupInter;

        while (_use_event_queue.Count > 0)
        {
            _handle_event = _use_event_queue.Dequeue();

            EventHandler handler = GetEventHandler(_handle_event._name);

            if (handler == null)
            {
                // An event with no registered handler is skipped with a warning, and the loop goes
                // straight on to the next one.
                Debug.LogWarning("MsgManager:没有找到事件" + _handle_event._name + "对应处理函数");
            }
            else
            {
                // True means the handler keeps the event open; the task stays paused until
                // DelocEvent calls Conti, then waits one frame plus inter_time seconds. False
                // moves on at once.
                if (handler.Handle(_handle_event))
                {
                    _work_task.Pause();

                    yield return null;
                    yield return new WaitForSeconds(inter_time);
                }
            }
        }
    }

    private void WorkFinish(bool manual)
    {
        _stage_manager.ContiWork();
    }

    public void Reset()
    {
        // The in-progress event is only forgotten here; queued events are reset and moved to the
        // free pool.
        _handle_event = null;
        while (_use_event_queue.Count > 0)
        {
            EventInfo info = _use_event_queue.Dequeue();
            info.Reset();

            _free_event_queue.Enqueue(info);
        }
    }

    public EventInfo AllocEvent()
    {
        if (_free_event_queue.Count > 0)
        {
            return _free_event_queue.Dequeue();
        }
        // The pool only grows through DelocEvent and Reset, so early calls allocate new objects.
        return new EventInfo();
    }

    public void DelocEvent(EventInfo info)
    {
        info.Reset();
        _free_event_queue.Enqueue(info);

        _handle_event = null;
        // Resumes the task that Handle paused; this is what lets WorkThread go on to the next
        // event.
        _work_task.Conti();
    }

    public void AppendEvent(EventInfo info)
    {
        _use_event_queue.Enqueue(info);
    }

    public EventInfo RemoveEvent()
    {
        if (_use_event_queue.Count > 0)
        {
            return _use_event_queue.Dequeue();
        }
        return null;
    }

    public EventHandler GetEventHandler(string name)
    {
        if (!_handler_dict.ContainsKey(name))
        {
            return null;
        }

        return _handler_dict[name];
    }

    public void RegisterHandler(string name, EventHandler handler)
    {
        // The indexer replaces any handler already registered under the same name.
        _handler_dict[name] = handler;
    }

    public void UnRegisterHandler(string name)
    {
        _handler_dict.Remove(name);
    }
}
