/// <summary>
/// Placeholder with only an empty default constructor.
/// </summary>
public class GameCenterAPI {
    public GameCenterAPI()
    {
    }
}
