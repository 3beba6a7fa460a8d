/// <summary>
/// A grabbable object that the water treats as food while it is held.
/// </summary>
public class GrabableFood : GrabableObject
{
}
