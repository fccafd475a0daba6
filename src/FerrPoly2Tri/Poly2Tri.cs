namespace FerrPoly2Tri
{
	/// <summary>
	/// The type of triangulation to use.
	/// <see cref="TriangulationAlgorithm"/>
	/// </summary>
	public enum TriangulationAlgorithm
	{
		///<summary>Use the Dwyer Triangulation Sweep algorithim. This is the fastest, and more importantly, Poly2Tri uses this algorithm to triangulate all Polygons</summary>
		DTSweep
	}

    /// <summary>
    /// Stored by position; Polygon is last, so new modes belong after it.
    /// </summary>
    public enum TriangulationMode
    {
        Unconstrained,
        Constrained,
        Polygon
    }
}
