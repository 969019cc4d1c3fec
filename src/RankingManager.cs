/*
 * Writes a role's rank, name and score into the UILabels of the child objects named for each.
 */
using UnityEngine;

public class RankingManager : MonoBehaviour
{
    public void SetRoleConfig(Role role)
    {
        SetLabel("rankings", role.rankings.ToString());
        SetLabel("name", role.name);
        SetLabel("Score", role.Score.ToString());
    }

    private void SetLabel(string child, string text)
    {
        transform.FindChild(child).GetComponent<UILabel>().text = text;
    }
}
