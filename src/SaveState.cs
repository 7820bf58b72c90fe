/// <summary>
/// Plain data serialized as XML by SaveManager: currencies, level and experience, selected items
/// and colours, ownership bit masks starting at 1 so index 0 of each is owned, and 20-entry arrays
/// for high scores, waves and game counts.
/// </summary>
public class SaveState
{
    public int m_Jeton = 0;
    public int m_Gemme = 0;
    public int m_Level = 0;

    public int m_LeftExp = 10;
    public int m_CurrentExp = 0;

    public int activeSpaceship = 0;
    public int activeTrail = 0;
    public int activeRocket = 0;

    public int activeSpaceshipColor = 0;
    public int activeTrailColor = 0;
    public int activeRocketColor = 0;

    public int activeLevel = 0;


    public int SpaceshipOwned = 1;
    public int TrailOwned = 1;
    public int RocketOwned = 1;

    public int spaceshipColorOwned = 1;
    public int trailColorOwned = 1;
    public int rocketColorOwned = 1;

    public int[] highScore = new int[20];
    public int[] highWave = new int[20];
    public int[] numberGames = new int[20];
}
