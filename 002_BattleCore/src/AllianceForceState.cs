/// <summary>
/// Force state of a land: 8 is a resource being gathered.
/// </summary>
public enum AllianceForceState
{
    ForceState_8 = MapDefine.ForceStateCollection,
}
