// Stand-in for the game's server: it keeps each role as JSON, so the client never shares an object
// with it, and does the requests that the game sends through GlobalMethod on them.
using System;
using System.Collections.Generic;
using LitJson;

public static class GameServer
{
    private const int FullPower = 20;
    private static readonly Dictionary<string, string> roles = new Dictionary<string, string>();

    public static void AddRole(Role role)
    {
        roles[role._id] = JsonMapper.ToJson(role);
    }

    public static Role GetRole(string id)
    {
        return JsonMapper.ToObject<Role>(roles[id]);
    }

    public static string Exchange(ExchangeMethod method, string requestJson)
    {
        Role role;
        switch (method)
        {
            case ExchangeMethod.SaveDiamond:
            case ExchangeMethod.SaveGold:
                SaveGoldConfig save = JsonMapper.ToObject<SaveGoldConfig>(requestJson);
                role = GetRole(save.RoleId);
                if (method == ExchangeMethod.SaveDiamond)
                    role.DiamondNum = save.Num;
                else
                    role.money = save.Num;
                role.starNum = save.starNum;
                break;
            case ExchangeMethod.DemondToGold:
                DemondToGoldConfig exchange = JsonMapper.ToObject<DemondToGoldConfig>(requestJson);
                role = GetRole(exchange.RoleId);
                role.DiamondNum = exchange.DemondNum;
                role.money = exchange.GoldNum;
                break;
            case ExchangeMethod.SaveCompleteList:
                SaveCompleteListConfig levels = JsonMapper.ToObject<SaveCompleteListConfig>(requestJson);
                role = GetRole(levels.RoleId);
                role.completeList = levels.completeList;
                break;
            case ExchangeMethod.Addpower:
                AddPowerConfig power = JsonMapper.ToObject<AddPowerConfig>(requestJson);
                role = GetRole(power.RoleID);
                role.power = Math.Min(FullPower, role.power + power.PowerNum);
                AddRole(role);
                return role.power.ToString();
            default:
                throw new NotSupportedException("unknown request " + method);
        }
        AddRole(role);
        return roles[role._id];
    }
}
