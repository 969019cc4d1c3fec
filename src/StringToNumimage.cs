/*
 * Draws a string as sprites: it destroys every child, then adds one child per character, named and
 * sprite-named by that character, so "120" gives three.
 */
using UnityEngine;

public class StringToNumimage : MonoBehaviour
{
    public void SetNumToImage(string num)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        foreach (char c in num)
        {
            GameObject image = new GameObject(c.ToString());
            image.transform.parent = transform;
            image.AddComponent<UISprite>().spriteName = c.ToString();
        }
    }
}
