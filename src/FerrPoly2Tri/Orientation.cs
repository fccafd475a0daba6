/*
 * Names three orientation results: clockwise, counterclockwise, or collinear.
 */
namespace FerrPoly2Tri
{

    public enum Orientation { CW, CCW, Collinear };

}
