/// <summary>
/// Level data kept by key in Global.Levels: number, gold, name, sprite.
/// </summary>
public class UiLevel
{
    public int Level;
    public int Gold;
    public string Name;
    public string SpriteName;
}
