/// <summary>
/// Static settings shared game-wide; only monsterGravity starts with a value, 4.
/// </summary>
public class GameConfig {
	public static float monsterGravity = 4;
	public static int maxMonsters;
	public static float paralaxOffsetX;
}
