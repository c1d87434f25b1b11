namespace Six_Sided_Sanctuary
{
    /// <summary>
    /// Rows of ManualCube.sides: 0 front, 1 back, 2 top, 3 bottom, 4 left, 5 right.
    /// </summary>
    public enum Sides
    {
        Front,
        Back,
        Top,
        Bottom,
        Left,
        Right
    }
}
