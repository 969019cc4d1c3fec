/// <summary>
/// JSON body for both SaveGold and SaveDiamond: one count, role, stars.
/// </summary>
public class SaveGoldConfig
{
    public int Num;
    public string RoleId;
    public int starNum;
}
