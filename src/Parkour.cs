/*
 * Moves the runner each frame: rightward at a fixed speed while running. While leaping, it steps
 * the rigidbody's vertical speed under gravity until the body is back at its take-off height.
 */
using UnityEngine;

/// <summary>
/// 跑酷的人物 "Ren": 向前跑, 跳起后受重力落回起跳的高度
/// </summary>
public class Parkour : MonoBehaviour
{
    private const float RunSpeed = 100f;
    private const float JumpSpeed = 100f;
    private const float Gravity = 200f;

    public bool pao_Play;
    public bool leap_Play;
    public bool test;
    public string DongZuo_ready;

    private float groundY;

    void Update()
    {
        Vector3 position = transform.position;
        if (pao_Play)
        {
            position.x += RunSpeed * Time.deltaTime;
        }
        if (leap_Play)
        {
            Vector3 velocity = gameObject.rigidbody.velocity;
            // Position moves by the speed from before gravity is applied: with 0.1 s frames, a 100
            // units/s jump rises 10, then 8, then 6.
            position.y += velocity.y * Time.deltaTime;
            velocity.y -= Gravity * Time.deltaTime;
            if (position.y < groundY)
            {
                position.y = groundY;
                velocity.y = 0f;
                leap_Play = false;
            }
            gameObject.rigidbody.velocity = velocity;
        }
        transform.position = position;
    }

    public void LeftClickedPlay()
    {
        if (!leap_Play)
        {
            ClickedPlay();
        }
    }

    public void ClickedPlay()
    {
        if (!leap_Play)
        {
            groundY = transform.position.y;
        }
        leap_Play = true;
        Vector3 velocity = gameObject.rigidbody.velocity;
        velocity.y = JumpSpeed;
        gameObject.rigidbody.velocity = velocity;
    }

    public void RightClickedPlay()
    {
        // A right tap leaps only while DongZuo_ready holds text, then clears it, so each non-empty
        // value gives one leap, even mid-air.
        if (!string.IsNullOrEmpty(DongZuo_ready))
        {
            ClickedPlay();
            DongZuo_ready = null;
        }
    }
}
