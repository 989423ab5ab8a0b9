public static class GameConfigs {
	public static string[] Busses = { "golf", "subaru", "citybus", "coach" };
	public static int[] BusPrices = { 0, 0, 20000, 0 };
	public static int[] BusPearlPrices = { 0, 0, 0, 300 };
	public static float texturePriceRate = 0.5f;
	public static float colorPriceRate = 0.25f;

	public static string[] Levels = { "Level1", "Level2", "Level3", "FunMap1", "FunMap2" };
	public static string[] DontOpenWithNext = { "FunMap1", "FunMap2" };

	public static string[] FreeMaps = { "FreeMap1" };
	public static string[] FreeMapOpenLevel = { "Level2" };
	public static int[] FreeMapPrices = { 5000 };

	public static int GetLevelID(string name)
	{
		return System.Array.IndexOf (Levels, name);
	}

	public static int GetFreeMapID(string name)
	{
		return System.Array.IndexOf (FreeMaps, name);
	}
}
