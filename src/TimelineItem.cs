namespace CustomSystemSounds
{
    /// <summary>
    /// One event of a vibration script: 'v' (vibrate) or 'w' (wait) for duration seconds, or
    /// 'p' where the sound plays.
    /// </summary>
    public class TimelineItem
    {
        public char evt { get; set; }
        public double duration { get; set; }

        public TimelineItem(char evt, double duration)
        {
            this.evt = evt;
            this.duration = duration;
        }
    }
}
