/*
 * The two top corners a side can name.
 */
namespace QuickGolf
{
    public enum Sides
    {
        LeftTop,
        RightTop
    }
}
