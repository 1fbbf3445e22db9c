/*
 * Hides its game object once it has stayed active longer than ShowTime seconds, counting frame
 * time in Update.
 */
using UnityEngine;

/// <summary>
/// 对象计时器
/// </summary>
public class ObjectTimer : MonoBehaviour {

    /// <summary>
    /// 显示时间
    /// </summary>
    public float ShowTime = 2.0f;

    private float _now_time;

    private void Start() {
        _now_time = 0;
    }

    void Update() {
        _now_time += Time.deltaTime;
        if (_now_time > ShowTime) {
            gameObject.SetActive(false);
            // Reset at hide, so the next activation counts a fresh ShowTime.
            _now_time = 0;
        }
    }
}
