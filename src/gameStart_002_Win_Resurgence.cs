/*
 * Sets the object named Ren running again, then destroys its own object.
 */
using UnityEngine;

public class gameStart_002_Win_Resurgence : MonoBehaviour
{
    public void SetResurgence()
    {
        GameObject.Find("Ren").GetComponent<Parkour>().pao_Play = true;
        Destroy(gameObject);
    }
}
