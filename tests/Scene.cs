using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Scene
{
    /// <summary>An empty scene with the main view, and role "1" on the server and in play.</summary>
    public static mainviewUI Start(int diamonds = 30, int gold = 1000)
    {
        Player.Reset();
        WindowConstans.windowList.Clear();
        Global.CurrentRole = new Role { _id = "1", owner = "player", name = "me", DiamondNum = diamonds, money = gold, power = 10 };
        GameServer.AddRole(Global.CurrentRole);
        return Program.MainView();
    }

    public static Role Server { get { return GameServer.GetRole("1"); } }

    /// <summary>The characters that a StringToNumimage shows.</summary>
    public static string Shown(Component numImage)
    {
        return string.Concat(Enumerable.Range(0, numImage.transform.childCount).Select(i => numImage.transform.GetChild(i).GetComponent<UISprite>().spriteName));
    }

    public static Transform Contents { get { return GameObject.Find("Contents").transform; } }
}
