namespace Assets.Code
{
public class PlayerCurrency
{
	/// <summary>
	/// Either one keeps achievements from unlocking.
	/// </summary>
	public static bool UsedCheat;
	public static bool CheatsAllowed;
}
}
