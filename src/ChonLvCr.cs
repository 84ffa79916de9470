/// <summary>
/// The level a new manager starts at.
/// </summary>
public class ChonLvCr {

	public static int levelOfGame = 1;
}
