// Stand-in for .NET MAUI's shapes: the geometry types the app names (nothing is drawn).
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls.Shapes;

public abstract class Geometry : BindableObject { }

public class EllipseGeometry : Geometry
{
    public Point Center { get; set; }

    public double RadiusX { get; set; }

    public double RadiusY { get; set; }
}

public class Path : View { }
