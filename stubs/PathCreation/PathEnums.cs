// Stand-in for the PathCreation library (Sebastian Lague's Bezier Path Creator): the two enums its callers use.

namespace PathCreation
{
    // What a distance past either end of the path means.
    public enum EndOfPathInstruction
    {
        Loop,    // wrap round to the other end
        Reverse, // go back and forth (ping-pong)
        Stop     // hold at the end
    }

    // The space a path is built in: xy drops z, xz drops y.
    public enum PathSpace
    {
        xyz,
        xy,
        xz
    }
}
