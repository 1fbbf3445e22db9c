/*
 * Counts down whole seconds in a coroutine. It calls an update delegate once at start and after
 * every second that does not end the count, then calls a finish delegate. For a total of 3, update
 * runs at 0, 1 and 2 seconds and finish runs at 3. Only one countdown runs at a time, and
 * finishing or stopping clears all state so the timer can be started again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 倒计时工具
/// </summary>
public class DownTimer : MonoBehaviour {

    /// <summary>
    /// A value of -1 marks that no countdown is set, so RestTime reads -1 while idle.
    /// </summary>
    private int _total_time = -1;// 总计时间
    private int _curr_time = 0; // 当前时间
    public int RestTime {// 剩余时间
        get { return _total_time - _curr_time; }
    }

    private UnityAction _update_call = null;// 过程代理
    private UnityAction _finish_call = null;// 结束代理

    private Coroutine _coroutine = null;

    private void Awake() {
        Reset();
    }
    private void Reset() {
        _curr_time = 0;
        _total_time = -1;
        _coroutine = null;
        _update_call = null;
        _finish_call = null;
    }
    private void DoUpdate() {
        if (_update_call != null) {
            _update_call();
        }
    }
    private void DoFinish() {
        if (_finish_call != null) {
            _finish_call();
        }
    }

    private IEnumerator CountDown() {
        int inter_time = 1;// 暂定按照每隔1秒回调
        DoUpdate();
        while (true) {
            yield return new WaitForSeconds(inter_time);
            _curr_time += inter_time;
            if (_curr_time >= _total_time) {
                DoFinish();
                // Clears _coroutine, which lets StartTimer accept a new countdown.
                Reset();
                break;
            }
            DoUpdate();
        }
    }

    /// <summary>
    /// 启动计时器
    /// </summary>
    /// <param name="total_time">时间计数</param>
    /// <param name="update_call">过程代理</param>
    /// <param name="finish_call">结束代理</param>
    /// <returns></returns>
    public bool StartTimer(int total_time, UnityAction update_call, UnityAction finish_call) {
        // Rejects a non-positive total and a start while a countdown is already running.
        if (total_time <= 0 || _coroutine != null) {
            return false;
        }
        _total_time = total_time;
        _update_call = update_call;
        _finish_call = finish_call;
        _coroutine = StartCoroutine(CountDown());
        return true;
    }

    /// <summary>
    /// 停止计时器
    /// </summary>
    public void StopTimer() {
        if (_coroutine != null) {
            StopCoroutine(_coroutine);
            Reset();
        }
    }
}
