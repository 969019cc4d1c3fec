/*
 * JSON body of GlobalMethod.SaveCompleteList: a role id and its completion lists.
 */
using System.Collections.Generic;

public class SaveCompleteListConfig
{
    public Dictionary<string, List<int>> completeList;
    public string RoleId;
}
