/// <summary>
/// Holds a single character index, which ItemGenerator sets for boss items.
/// </summary>
public class Item {
	public int characterIndex;
}
