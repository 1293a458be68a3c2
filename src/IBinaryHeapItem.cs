/// <summary>
/// Contract for items that expose an integer value through GetValue.
/// </summary>
public interface IBinaryHeapItem
{
    int GetValue();
}
