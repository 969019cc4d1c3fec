/*
 * Keeps process-wide state in static fields: the role being played, keyed tables of levels, gifts
 * and ranked roles, and loose counters and flags.
 */
using System.Collections.Generic;
using UnityEngine;

public class Global
{
    public static Role CurrentRole = new Role();
    public static Dictionary<string, UiLevel> Levels = new Dictionary<string, UiLevel>();
    public static Dictionary<string, UiGift> Gifts = new Dictionary<string, UiGift>();
    public static Dictionary<string, Role> TenRoles = new Dictionary<string, Role>();

    public static int gameStyle;
    public static int AddPower;
    public static string DaoShuShiJian;
    public static bool canUpdateChallengeList;
    public static bool canUpdateRequestList;

    public static int FirstClickShopBtn
    {
        // Reads the stored flag on each get; with nothing saved under the key it gives 1.
        get { return PlayerPrefs.GetInt("firstClickShopBtn", 1); }
    }

    public static int returnRoleRanking(string id)
    {
        // Scans every ranked role for the id; an id not among them gives 0.
        foreach (Role role in TenRoles.Values)
        {
            if (role._id == id)
                return role.rankings;
        }
        return 0;
    }
}
