using System.Collections;

/// <summary>
/// Holds the texts a level may replace (briefings, tips and various strings), one copy for the
/// whole run.
/// </summary>
[System.Serializable]
public class CustomizableDataMgr
{
    [System.NonSerialized]
    private static CustomizableDataMgr instance;

    private CustomizableDataMgr() {
    }

    public static CustomizableDataMgr Instance {
        get {
            if (instance == null)
                instance = new CustomizableDataMgr();
            return instance;
        }
    }

    public Hashtable Briefings { get; set; }

    public Hashtable Tips { get; set; }

    public Hashtable Various { get; set; }
}
