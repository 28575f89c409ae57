/*
 * Holds a fixed English table of texts and looks keys up in it. PropData formats the prop
 * descriptions with string.Format, passing the level's efficacy as {0}.
 */
using System.Collections.Generic;

/// <summary>
/// The game's texts by key. A prop's texts are keyed by its type name: the name, then its
/// description with {0} for the level's efficacy.
/// </summary>
public static class Localization
{
	/// <summary>
	/// Descriptions with a fixed number and no {0}, such as StunDesc, show the same text at every
	/// level, since string.Format ignores unused arguments; {0:0%} turns 0.25 into 25%.
	/// </summary>
	private static Dictionary<string, string> texts = new Dictionary<string, string>
	{
		{ "KillsText", "Kills: {0}" },
		{ "LevelN", "level {0}" },
		{ "UpgradeN", "Next level: {0}" },
		{ "Healing", "Healing" },
		{ "HealingDesc", "Heals {0:0%} of full health a second for 4 s." },
		{ "Shield", "Shield" },
		{ "ShieldDesc", "Blocks every hit for {0} s." },
		{ "SpeedUp", "Speed Up" },
		{ "SpeedUpDesc", "Runs faster for {0} s." },
		{ "Sneak", "Sneak" },
		{ "SneakDesc", "Hides from every rival for {0} s." },
		{ "Invincible", "Invincible" },
		{ "InvincibleDesc", "Takes the invincible form for 3 s." },
		{ "Strong", "Strong" },
		{ "StrongDesc", "Doubles attack, defence and size for 5 s." },
		{ "Poison", "Poison" },
		{ "PoisonDesc", "Takes {0:0%} of full health a second for 4 s." },
		{ "SlowDown", "Slow Down" },
		{ "SlowDownDesc", "Halves the target's speed for {0} s." },
		{ "Confuse", "Confuse" },
		{ "ConfuseDesc", "Reverses the target's moves for {0} s." },
		{ "Invert", "Invert" },
		{ "InvertDesc", "Turns the target's view upside down for 6 s." },
		{ "Stun", "Stun" },
		{ "StunDesc", "Stops the target for 1 s." },
		{ "Roll", "Roll" },
		{ "RollDesc", "Changes the target's hand every second for 10 s." },
	};

	public static string GetText(string key)
	{
		string text;
		// A missing key comes back as itself, so an unknown name shows as raw text rather than
		// failing.
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
