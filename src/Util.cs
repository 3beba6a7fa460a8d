/// <summary>
/// Holds the ItemType enum, naming the two food kinds: egg and vegetable.
/// </summary>
public static class Util
{
    public enum ItemType
    {
        Egg,
        Vegetable
    }
}
