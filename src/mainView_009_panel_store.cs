/*
 * Store panel whose back button, found at child path 001_btns/001_back, swaps the panel for a new
 * shop window.
 */
using UnityEngine;

public class mainView_009_panel_store : MonoBehaviour {

    private GameObject btnStoreBack;

    private GameObject mainViewShopWindows;
	// Use this for initialization
	void Start () {
        btnStoreBack = transform.FindChild("001_btns/001_back").gameObject;
        mainViewShopWindows = mainviewUI.Init.mainViewShopWindows;
        UIEventListener.Get(btnStoreBack).onClick = onBtnStoreBack;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void onBtnStoreBack(GameObject mGameObject){
        AudioController.Play("24001");
        // The shop window is placed under the object named Contents at the origin and unit scale,
        // then this panel is destroyed.
        GameObject winGo = Instantiate(mainViewShopWindows) as GameObject;
        winGo.transform.parent = GameObject.Find("Contents").transform;
        winGo.transform.localPosition = Vector3.zero;
        winGo.transform.localScale = Vector3.one;
        Destroy(gameObject);
    }
}
