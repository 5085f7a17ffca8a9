using System.Collections.Generic;

public class SeasonController
{
    public static SeasonController Instance = new SeasonController();

    public class RaceEvent
    {
        public int eventID;
        public int TrackID;
        public float posX;
        public float posY;
        public bool replayable;
        public int chapter;
    }

    public List<RaceEvent> events = new List<RaceEvent>();

    /// <summary>0 for an id that no event has, as before the first race.</summary>
    public int GetChapterIndexGivenEvent(int eventID)
    {
        RaceEvent found = events.Find(e => e.eventID == eventID);
        return found != null ? found.chapter : 0;
    }
}
