/*
 * Shared singleton that maps two keys to text, returned upper-cased.
 */
using System.Collections.Generic;

public class Strings {

	public static Strings Instance = new Strings();

	private Dictionary<string, string> table = new Dictionary<string, string> {
		{ "CHAPTER", "Chapter" },
		{ "_x_races_to_duel", "races to duel" },
	};

	/// <summary>The key's text, upper-cased.</summary>
	public string get_u (string key) {
		// A key missing from the table throws KeyNotFoundException.
		return table[key].ToUpper();
	}
}
