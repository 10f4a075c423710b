/// <summary>
/// The chosen stage (zero-based) and character, shared by every scene.
/// </summary>
public class StageData {
	public static int currentStage;
	public static int selectedCharacter;
}
