namespace Assets.TimeTrials
{
    /// <summary>
    /// Grade of a finished time trial.
    /// </summary>
    public enum TimeTrialGrade
    {
        A,
        B,
        C,
        F
    }
}
