/*
 * Start screen that stores itself in Init on Awake and shows or hides one NewTips object by index.
 */
using UnityEngine;

public class gameStartUI : MonoBehaviour
{
    public static gameStartUI Init;

    public GameObject[] NewTips;

    void Awake()
    {
        Init = this;
    }

    public void SetNewTips(int index, bool show)
    {
        NGUITools.SetActive(NewTips[index], show);
    }
}
