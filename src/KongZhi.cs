/*
 * Reads taps for the runner, splitting the screen at half its width, and toggles pause through
 * timeScale.
 */
using UnityEngine;

/// <summary>
/// 跑酷的操作: 暂停, 以及屏幕左半边、右半边和任意处的点击
/// </summary>
public class KongZhi : MonoBehaviour
{
    public void pause()
    {
        // Unpausing always gives 1, even if the scale was 0.5 before.
        Time.timeScale = Time.timeScale == 0f ? 1f : 0f;
    }

    public bool LeftClicked()
    {
        return Input.GetMouseButtonDown(0) && Input.mousePosition.x < Screen.width / 2;
    }

    public bool RightClicked()
    {
        return Input.GetMouseButtonDown(0) && Input.mousePosition.x >= Screen.width / 2;
    }

    public bool Clicked()
    {
        return Input.GetMouseButtonDown(0);
    }
}
