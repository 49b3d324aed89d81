/*
 * A debug colour enum whose only value is red.
 */
namespace QuickGolf
{
    public enum DebugColors
    {
        red
    }
}
