/// <summary>
/// Placeholder with no members.
/// </summary>
public class GameCenterAPI {
}
