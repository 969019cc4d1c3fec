/*
 * Player record sent both ways as JSON; a new Role starts with an empty completeList.
 */
using System.Collections.Generic;

public class Role
{
    public string _id;
    public string name;
    public string owner;
    public int Score;
    public int power;
    public int DiamondNum;
    public int money;
    public int starNum;
    public int rankings;
    public Dictionary<string, List<int>> completeList = new Dictionary<string, List<int>>();
}
