/// <summary>
/// Serializable enum tracking a map node's list membership: unused, open list or closed list.
/// </summary>
[System.Serializable]
public enum MapNodeStateEnum
{
    NotUsed,
    InOpenList,
    InClosedList
}
