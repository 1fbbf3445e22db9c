/*
 * Pulses a transform's uniform scale back and forth between MinimumSize and MaximumSize at a
 * linear rate while OpenState is on.
 */
using UnityEngine;

public class ScaleAnimate : MonoBehaviour {

    public bool OpenState = true;

    public float MinimumSize = 0.8f;// 最小缩放范围
    public float MaximumSize = 1.2f;// 最大缩放范围
    public float AnimateSpeed = 0.2f;// 缩放速度

    /// <summary>
    /// True while growing and false while shrinking; it flips when a bound is crossed.
    /// </summary>
    bool direct_flag = true;

    void Update() {
        if (OpenState) {
            // 动画公式：当前大小 x 速度 x 时间差
            Vector3 scale = transform.localScale;
            // The step is linear, speed times frame time: at a speed of 0.2, a sweep from 0.8 to
            // 1.2 takes 2 seconds.
            float space = AnimateSpeed * Time.deltaTime;
            if (direct_flag) {
                // Only x is read, so every axis takes x's value.
                float tmp = scale.x + space;
                transform.localScale = new Vector3(tmp, tmp, tmp);
                if (transform.localScale.x > MaximumSize) {
                    transform.localScale = new Vector3(MaximumSize, MaximumSize, MaximumSize);
                    direct_flag = false;
                }
            }
            else {
                float tmp = scale.x - space;
                transform.localScale = new Vector3(tmp, tmp, tmp);
                if (transform.localScale.x < MinimumSize) {
                    transform.localScale = new Vector3(MinimumSize, MinimumSize, MinimumSize);
                    direct_flag = true;
                }
            }
        }
    }
}
