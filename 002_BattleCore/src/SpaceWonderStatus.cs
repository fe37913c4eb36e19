/// <summary>
/// Status of a wonder land; 0 is a wonder with no status.
/// </summary>
public enum SpaceWonderStatus
{
    SpaceWonderStatus_Open = 1,
    SpaceWonderStatus_Locked,
    SpaceWonderStatus_Finished,
}
