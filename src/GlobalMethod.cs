/*
 * Sends the game's save and exchange requests to GameServer. Each call turns its config into JSON,
 * takes the reply string and hands the callback either that reply parsed as a Role or, for power,
 * the raw string, all before returning. It also owns one loading placeholder object, made under a
 * given parent and destroyed on request.
 */
using System;
using UnityEngine;
using LitJson;

public class GlobalMethod : MonoBehaviour
{
    private GameObject loading;

    public void SaveDiamond(SaveGoldConfig config, Action<Role> callback)
    {
        callback(Send(ExchangeMethod.SaveDiamond, config));
    }

    public void SaveGold(SaveGoldConfig config, Action<Role> callback)
    {
        callback(Send(ExchangeMethod.SaveGold, config));
    }

    public void DemondToGold(DemondToGoldConfig config, Action<Role> callback)
    {
        callback(Send(ExchangeMethod.DemondToGold, config));
    }

    public void SaveCompleteList(SaveCompleteListConfig config, Action<Role> callback)
    {
        callback(Send(ExchangeMethod.SaveCompleteList, config));
    }

    public void AddPower(AddPowerConfig config, Action<string> callback)
    {
        callback(GameServer.Exchange(ExchangeMethod.Addpower, JsonMapper.ToJson(config)));
    }

    private Role Send(ExchangeMethod method, object config)
    {
        return JsonMapper.ToObject<Role>(GameServer.Exchange(method, JsonMapper.ToJson(config)));
    }

    public void CreateLoading(Transform parent)
    {
        loading = new GameObject("Loading");
        loading.transform.parent = parent;
    }

    public void DeleteLoading()
    {
        Destroy(loading);
        loading = null;
    }
}
