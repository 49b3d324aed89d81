/*
 * The states of the punch cursor: hidden, aiming and choosing power.
 */
namespace QuickGolf
{
    public enum PunchStates
    {
        NotShown,
        Rotate,
        Power
    }
}
