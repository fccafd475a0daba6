/// <summary>
/// Enums for section mode, collider kind (2D polygon, 2D edge, 3D mesh or none) and cap collider
/// shape.
/// </summary>
public enum Ferr2D_SectionMode
{
	Normal,
	Invert,
	None,
}

public enum Ferr2D_ColliderMode
{
	None,
	Polygon2D,
	Edge2D,
	Mesh3D,
}

public enum Ferr2D_CapColliderType
{
    Rectangle,
    Circle,
    Connected,
    ConnectedSharp,
    IntersectionSharp,
    IntersectionTop,
    IntersectionEdge,
}
