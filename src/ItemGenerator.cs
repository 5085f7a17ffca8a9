public static class ItemGenerator {

	/// <summary>The item of boss i.</summary>
	public static Item HelperGenerateCharacterItem (int i) {
		Item item = new Item();
		item.characterIndex = i;
		return item;
	}
}
