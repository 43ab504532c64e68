// Stand-in for WPF's Thickness under Mono (test runs only): page margins and paddings hold their values and compare
// by them, as the print settings match a margin against the named ones.
namespace System.Windows
{
    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength) { }
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
        public static bool operator ==(Thickness t1, Thickness t2) { return t1.Left == t2.Left && t1.Top == t2.Top && t1.Right == t2.Right && t1.Bottom == t2.Bottom; }
        public static bool operator !=(Thickness t1, Thickness t2) { return !(t1 == t2); }
        public override bool Equals(object obj) { return obj is Thickness t && this == t; }
        public override int GetHashCode() { return Left.GetHashCode() ^ Top.GetHashCode() ^ Right.GetHashCode() ^ Bottom.GetHashCode(); }
        public override string ToString() { return Left + "," + Top + "," + Right + "," + Bottom; }
    }
}
