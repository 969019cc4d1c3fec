/*
 * Loads the ranking list with two ranked roles and checks the header labels, the rows, paging and
 * the back button. The row prefab gets a RankingManager and three UILabel children named after the
 * Role fields they show, so that each row can fill them in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RankingListTests
{
    [Fact]
    public void RankingListShowsRowsPagesAndGoesBack()
    {
        Player.Reset();
        Global.CurrentRole = new Role { _id = "2", name = "me", Score = 50 };
        Global.TenRoles.Clear();
        // Entries are keyed by letters, but rows are named by two-digit rank, "01" and "02". The
        // current role matches the second entry by _id, so the header shows rank 2 and score 50.
        Global.TenRoles["a"] = new Role { _id = "1", name = "first", rankings = 1, Score = 90 };
        Global.TenRoles["b"] = new Role { _id = "2", name = "me", rankings = 2, Score = 50 };
        rankingListInterfaceUI list = Player.Load<rankingListInterfaceUI>("rankingList");
        list.GridPanel.AddComponent<SpringPanel>();
        list.RankingPrefab.AddComponent<RankingManager>();
        foreach (string label in new[] { "rankings", "name", "Score" })
        {
            GameObject go = new GameObject(label);
            go.AddComponent<UILabel>();
            go.transform.parent = list.RankingPrefab.transform;
        }
        list.gameObject.SetActive(true);
        Player.Frame(0.1f);
        Assert.Equal(new[] { "me", "当前排名: 2", "当前积分: 50" }, new[] { list.Labels[0].text, list.Labels[1].text, list.Labels[2].text });
        Transform row = list.MUiGrid.transform.FindChild("01");
        Assert.Equal(new[] { "1", "first", "90" }, new[] { "rankings", "name", "Score" }.Select(l => row.FindChild(l).GetComponent<UILabel>().text));
        Assert.NotNull(list.MUiGrid.transform.FindChild("02"));

        // Each left click moves the panel by -840 and stops at -1680. Right clicks go back in the
        // same steps and stop at 0.
        foreach (float x in new[] { -840f, -1680f, -1680f })
        {
            Player.Click(list.LeftBtn);
            Player.Frame(1f);
            Assert.Equal(x, list.GridPanel.transform.localPosition.x);
        }
        foreach (float x in new[] { -840f, 0f, 0f })
        {
            Player.Click(list.RightBtn);
            Player.Frame(1f);
            Assert.Equal(x, list.GridPanel.transform.localPosition.x);
        }
        // Back loads the "015systemInterface" scene.
        Player.Click(list.BackBtn);
        Assert.Equal("015systemInterface", Application.loadedLevelName);
    }
}
