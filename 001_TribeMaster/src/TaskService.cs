using System.Collections;
using UnityEngine;

public class TaskService : MonoBehaviour {

    /// <summary>
    /// 任务分片
    /// </summary>
    public static TaskService Instance;
    private void Awake() {
        // The latest instance to wake wins; tasks started before any Awake would hit a null
        // Instance.
        Instance = this;
    }

    /// <summary>
    /// 创建任务
    /// </summary>
    /// <param name="handle">任务体</param>
    /// <param name="auto_start">是否创建后立马运行</param>
    /// <returns>返回任务实例</returns>
    public Task CreateTask(TaskHandle handle, bool auto_start = true) {
        return new Task(handle, auto_start);
    }

    /// <summary>
    /// 创建任务
    /// </summary>
    /// <param name="handle">任务体</param>
    /// <param name="handler">任务停止回调代理</param>
    /// <param name="auto_start">是否创建后立马运行</param>
    /// <returns>返回任务实例</returns>
    public Task CreateTask(TaskHandle handle, TaskFinished handler, bool auto_start = true) {
        Task task = new Task(handle, auto_start);
        // Subscribing after construction means an auto-started task still reports to the handler,
        // because its body runs no earlier than the next frame.
        task.Finished += handler;
        return task;
    }

    /// <summary>
    /// 任务体
    /// </summary>
    /// <returns></returns>
    public delegate IEnumerator TaskHandle();

    /// <summary>
    /// 任务停止回调代理
    /// </summary>
    /// <param name="manual">是手动停止还是完成任务停止</param>
    public delegate void TaskFinished(bool manual);

    /// <summary>
    /// 可启停的任务工具类
    /// 功能：
    /// [1]启动任务
    /// [2]暂停任务
    /// [3]停止任务
    /// </summary>
    public class Task {
        /// <summary>
        /// 任务体
        /// </summary>
        private TaskHandle _handle = null;

        /// <summary>
        /// 是否正在进行
        /// </summary>
        private bool _running;
        public bool Running {
            get {
                return _running;
            }
        }

        /// <summary>
        /// 是否暂停
        /// </summary>
        private bool _paused;
        public bool Paused {
            get {
                return _paused;
            }
        }

        /// <summary>
        /// 是否暴力停止
        /// </summary>
        private bool _stopped;

        /// <summary>
        /// 当前运行的序号
        /// </summary>
        private int _run;

        /// <summary>
        /// 任务停止回调
        /// </summary>
        public event TaskFinished Finished;

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="handle">任务体</param>
        /// <param name="auto_start">是否创建后立马运行任务</param>
        public Task(TaskHandle handle, bool auto_start = true) {
            _handle = handle;
            // A task that is not auto-started waits idle until Start is called.
            _paused = _stopped = _running = false;
            if (auto_start) {
                Start();
            }
        }

        public void Pause() {
            // Pausing only holds the loop each frame; the task body's current wait is not
            // interrupted.
            _paused = true;
        }

        public void Conti() {
            _paused = false;
        }

        public void Start() {
            // Calling Start while running is ignored, so one task never drives two coroutines.
            if (_running) {
                return;
            }
            _paused = _stopped = false;
            _running = true;
            TaskService.Instance.StartCoroutine(CallWrapper(++_run));
        }

        public void Stop() {
            _stopped = true;
            // Stop takes effect at the wrapper's next loop check, after the body's current yield
            // finishes; a Start before then leaves the stopped run to end there.
            _running = false;
        }

        private IEnumerator CallWrapper(int run) {
            // Deferring one frame lets callers attach Finished after an auto-starting constructor
            // returns.
            yield return null;
            var invoker = _handle();
            // The body's first step runs here and its yield is waited on like any other; an empty
            // body finishes at the loop's first step.
            if (invoker != null && invoker.MoveNext()) {
                yield return invoker.Current;
            }
            while (_running && run == _run) {
                if (_paused) {
                    yield return null;
                }
                else {
                    if (invoker != null && invoker.MoveNext()) {
                        yield return invoker.Current;
                    }
                    else {
                        _running = false;
                    }
                }
            }
            if (Finished != null) {
                // The argument is true only when Stop was called, also for a run that a later Start
                // replaced; natural completion passes false.
                Finished(_stopped || run != _run);
            }
        }
    }
}
