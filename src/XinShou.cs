/*
 * Checks the "Ren" object's position and Parkour state each frame, and when Ren reaches one of
 * several x zones, or another trigger, it calls kz.pause(), shows a numbered tip and disables the
 * stop button's collider. It then waits for one specific input, plays the matching Parkour action,
 * calls kz.pause() again, hides the tip and re-enables the stop button. The two flags and
 * zhuangtai together decide which prompt fires and keep a prompt from firing twice in a row.
 */
using UnityEngine;

public class XinShou : MonoBehaviour
{

    GameObject Ren;
    GameObject Stop;
    bool pause_load;
    bool ShouShi_Load;
    /// <summary>
    /// Null means no prompt is pending; otherwise it picks the waiting branch, where "right" is
    /// cleared by kz.LeftClicked and "left" by kz.RightClicked.
    /// </summary>
    string LeftRight;
    /// <summary>
    /// Id of the last prompt fired (1, 3, 4, 6 or 7); each trigger skips itself while this still
    /// holds its id, so staying in a zone after answering does not re-prompt.
    /// </summary>
    int zhuangtai;
    Parkour par;
    KongZhi kz;

    // Use this for initialization
    void Awake()
    {
        // A missing "Ren" object makes the GetComponent calls below throw.
        Ren = GameObject.Find("Ren");
        Stop = GameObject.Find("001_Btn_Stop");
        par = Ren.GetComponent<Parkour>();
        kz = Ren.GetComponent<KongZhi>();

    }

    // Use this for initialization
    void Start()
    {
        pause_load = false;
        ShouShi_Load = false;
        LeftRight = null;
        zhuangtai = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Detection runs only while nothing is pending and par.pao_Play is true; otherwise control
        // falls to the input branches below.
        if ((!pause_load) && (LeftRight == null) && par.pao_Play)
        {
            if (!par.leap_Play)
            {
                // Triggers are tried in order and the first match wins. For example, x = -4250 is
                // within [-4300, -4220], so this fires and sets zhuangtai to 1.
                if (zhuangtai != 1 && Ren.transform.position.x >= -4300f && Ren.transform.position.x <= -4220f)
                {
                    kz.pause();
                    LeftRight = "right";
                    // With par.test set, the tip and stop-button changes are skipped, but the
                    // pause and state changes still happen.
                    if (!par.test)
                    {
                        gameStartUI.Init.SetNewTips(1, true);
                        Stop.collider.enabled = false;
                    }            
                    pause_load = true;
                    zhuangtai = 1;
                }
                else if (zhuangtai != 3 && par.DongZuo_ready == "KongFan")
                {
                    kz.pause();
                    LeftRight = "left";
                    if (!par.test)
                    {
                        gameStartUI.Init.SetNewTips(2, true);
                        Stop.collider.enabled = false;
                    }            
                    pause_load = true;
                    zhuangtai = 3;
                }
                else if (zhuangtai != 6 && Ren.transform.position.x >= -2315f && Ren.transform.position.x <= -2278f)
                {
                    kz.pause();
                    LeftRight = "right";
                    if (!par.test)
                    {
                        gameStartUI.Init.SetNewTips(1, true);
                        Stop.collider.enabled = false;
                    }           
                    pause_load = true;
                    zhuangtai = 6;
                }
                else if (!ShouShi_Load && zhuangtai != 7)
                {
                    if (Ren.transform.position.x >= -4650f && Ren.transform.position.x <= -4500f)
                    {
                        kz.pause();
                        LeftRight = "centre";
                        if (!par.test)
                        {
                            gameStartUI.Init.SetNewTips(0, true);
                            Stop.collider.enabled = false;
                        }          
                        pause_load = true;
                        ShouShi_Load = true;
                        zhuangtai = 7;
                    }
                }
            }
            else if (zhuangtai != 4)
            {
                // During a leap, the prompt fires only past x = -2275, at height 20 or more, and
                // while falling.
                if (Ren.transform.position.x >= -2275f && Ren.transform.position.y >= 20f && Ren.rigidbody.velocity.y < 0f)
                {
                    kz.pause();
                    LeftRight = "centre";
                    if (!par.test)
                    {
                        gameStartUI.Init.SetNewTips(3, true);
                        Stop.collider.enabled = false;
                    }
                    pause_load = true;
                    zhuangtai = 4;
                }
            }
        }
        else if (LeftRight == "right")
        {
            if (kz.LeftClicked())
            {
                par.LeftClickedPlay();
                kz.pause();
                if (!par.test)
                {
                    gameStartUI.Init.SetNewTips(1, false);
                    Stop.collider.enabled = true;
                }
                LeftRight = null;
                pause_load = false;
            }
        }
        else if (LeftRight == "left")
        {
            if (kz.RightClicked())
            {
                par.RightClickedPlay();
                kz.pause();
                if (!par.test)
                {
                    gameStartUI.Init.SetNewTips(2, false);
                    Stop.collider.enabled = true;
                }
                LeftRight = null;
                pause_load = false;
            }
        }
        else if (LeftRight == "centre")
        {
            if (kz.Clicked())
            {
                par.ClickedPlay();
                kz.pause();
                if (!par.test)
                {
                    // Tips 0 and 3 both use "centre", so both are hidden.
                    gameStartUI.Init.SetNewTips(0, false);
                    gameStartUI.Init.SetNewTips(3, false);
                    Stop.collider.enabled = true;
                }
                LeftRight = null;
                pause_load = false;
            }
        }
    }
}
