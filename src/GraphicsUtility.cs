/// <summary>
/// Shader keyword sets that switch a material's emission on or off.
/// </summary>
public static class GraphicsUtility
{
	public static readonly string[] KEYWORDS_EMISSION_ON = { "EMISSION_ON" };
	public static readonly string[] KEYWORDS_EMISSION_OFF = { "EMISSION_OFF" };
}
