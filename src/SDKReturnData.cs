/// <summary>
/// Two plain fields: a status number and an item id.
/// </summary>
public class SDKReturnData
{
    public int status;
    public string itemid;
}
