namespace Dorrovia
{
    /// <summary>
    /// Declared order fixes the underlying values; reordering would change saved settings that are
    /// stored as numbers.
    /// </summary>
    public enum PageDirection
    {
        오른쪽, 왼쪽
    }
    /// <summary>
    /// Only 세로 takes the portrait print path.
    /// </summary>
    public enum PageOrientation
    {
        가로, 세로
    }
    /// <summary>
    /// Rectangle comes first, so it is the default of a new Settings.
    /// </summary>
    public enum MarkingType
    {
        Rectangle, Ellipse
    }
    public enum BetType
    {
        Win, Draw, Lose
    }
    public enum TextSize
    {
        Small, Medium, Large
    }
    public enum Theme
    {
        Dark, Light
    }
}
