/*
 * Main screen that stores itself in Init on Awake and draws numbers: gold with the
 * StringToNumimage on its own object, diamonds with the one in DiamondNumimage.
 */
using UnityEngine;

public class mainviewUI : MonoBehaviour
{
    public static mainviewUI Init;

    public GameObject mainViewShopWindows;
    public GameObject mainViewStartLevelsWindows;
    public GameObject mainviewPanel;
    public GameObject rechargeViewWindows;
    public Transform contectsTransform;
    public StringToNumimage DiamondNumimage;

    void Awake()
    {
        Init = this;
    }

    public void SetGoldNum(string num)
    {
        GetComponent<StringToNumimage>().SetNumToImage(num);
    }

    public void SetDiamondNum(string num)
    {
        DiamondNumimage.SetNumToImage(num);
    }
}
