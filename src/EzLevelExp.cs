/// <summary>
/// The exp curve: reaching level n takes 10 * n * (n + 1) exp in total, so level 1 needs 20, level 2
/// 60 and level 9 900. Levels stop at Actor.maxLevel.
/// </summary>
public static class EzLevelExp
{
	private const float expPerLevel = 10;

	public static float GetExpAtLevel(int level)
	{
		return expPerLevel * level * (level + 1);
	}

	public static float GetExpForNextLevel(int level)
	{
		return GetExpAtLevel(level + 1) - GetExpAtLevel(level);
	}

	public static int GetLevelAtExp(float exp)
	{
		var level = 0;
		while (level < Actor.maxLevel && GetExpAtLevel(level + 1) <= exp)
		{
			level++;
		}
		return level;
	}
}
