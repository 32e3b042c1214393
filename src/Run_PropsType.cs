/// <summary>
/// The kinds of pickups on the track.
/// </summary>
public enum Run_PropsType
{
    Gold,
    Magnet,
    JetCans,
    Superman,
    ScoreX2,
    OperationReversed,
}
