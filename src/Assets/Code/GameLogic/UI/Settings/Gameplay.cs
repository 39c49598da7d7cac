using Assets.Code.Libaries.Generic;

namespace Assets.Code.GameLogic.UI.Settings
{
public class Gameplay : JsonMonoSingleton<Gameplay, Gameplay.B, Gameplay.S, Gameplay.I, Gameplay.F>
{
	public enum Mode
	{
		Normal,
		Crab_madness,
	}

	// The bool, string, int and float settings: none yet.
	public enum B
	{
	}

	public enum S
	{
	}

	public enum I
	{
	}

	public enum F
	{
	}

	public Mode GameMode = Mode.Normal;
}
}
