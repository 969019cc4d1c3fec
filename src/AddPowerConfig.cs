/// <summary>
/// JSON request body that GlobalMethod.AddPower sends: a role id and a power amount.
/// </summary>
public class AddPowerConfig
{
    public string RoleID;
    public int PowerNum;
}
