/// <summary>
/// Holds an item object; it adds no member to BaseObject's idx and design id.
/// </summary>
public class Item : BaseObject
{
}
