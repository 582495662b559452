namespace CallaLio.UtilityClasses
{
    /// <summary>
    /// The parameter-th card (0-based) of a replayer row's WinnerCards as its image, as
    /// HandHistoryFaceCards shows a step's cards.
    /// </summary>
    public class HandVisualizerWinCards : HandHistoryFaceCards
    {
    }
}
