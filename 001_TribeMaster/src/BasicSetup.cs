/*
 * Applies the inspector's FrameRate as the application's target frame rate on wake.
 */
using UnityEngine;

/// <summary>
/// 基础性设置
/// </summary>
public class BasicSetup : MonoBehaviour {
    public int FrameRate = 30;

    private void Awake() {
        Application.targetFrameRate = FrameRate;
    }
}
