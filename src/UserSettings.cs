/// <summary>
/// Singleton whose GetProgress always returns the same Progress object, so changes persist.
/// </summary>
public class UserSettings {

	public static UserSettings Instance = new UserSettings();

	public class Progress {
		public int LastPlayedEventID;
	}

	private Progress progress = new Progress();

	public Progress GetProgress () {
		return progress;
	}
}
