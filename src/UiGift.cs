/// <summary>
/// Empty type; Global.Gifts maps keys to its instances.
/// </summary>
public class UiGift
{
}
