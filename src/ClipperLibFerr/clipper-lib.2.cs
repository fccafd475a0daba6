namespace ClipperLibFerr
{
    /// <summary>
    /// Internal to the Clipper library; only JoinType and EndType here are public.
    /// </summary>
    internal enum Direction { dRightToLeft, dLeftToRight };
    internal enum EdgeSide { esLeft, esRight };

    public enum JoinType { jtSquare, jtRound, jtMiter };
    public enum EndType { etClosedPolygon, etClosedLine, etOpenButt, etOpenSquare, etOpenRound };

}
