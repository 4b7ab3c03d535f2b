/// <summary>
/// Plain serializable record of one level's id, icon background id and find percent.
/// </summary>
[System.Serializable]
public class GateItem
{
    public int gateId;
    public int iconBgId;
    public float findPercent;
}
