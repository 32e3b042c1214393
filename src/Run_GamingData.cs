/// <summary>
/// One run's score and gold.
/// </summary>
public class Run_GamingData
{
    public int getScore;
    public int getGold;
}
