/*
 * Holds a rectangle's position and size as four XML attributes and gives it value equality. Two
 * bounds with the same X, Y, Width and Height compare equal through Equals and ==, and they
 * produce the same hash code.
 */
using System.Xml.Serialization;
using System.Drawing;

namespace LORRIRIA.UsageStatistics
{
    public class ScreenBounds
    {
        [XmlAttribute("X")]
        public int X { get; set; }

        [XmlAttribute("Y")]
        public int Y { get; set; }

        [XmlAttribute("Width")]
        public int Width { get; set; }

        [XmlAttribute("Height")]
        public int Height { get; set; }

        public static ScreenBounds FromRectangle(Rectangle rect)
        {
            return new ScreenBounds
            {
                X = rect.X,
                Y = rect.Y,
                Width = rect.Width,
                Height = rect.Height,
            };
        }

        /// <summary>
        /// A null or non-ScreenBounds argument returns false before the cast.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ScreenBounds))
            {
                return false;
            }

            ScreenBounds b = (ScreenBounds)obj;

            return (b.X == X && b.Y == Y && b.Width == Width && b.Height == Height);
        }

        public static bool operator ==(ScreenBounds left, ScreenBounds right)
        {
            // The same reference, including both sides null, is equal, while exactly one null side
            // is not.
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return false;
            }
            return (left.X == right.X && left.Y == right.Y && left.Width == right.Width && left.Height == right.Height);
        }

        public static bool operator !=(ScreenBounds left, ScreenBounds right)
        {
            return !(left == right);
        }

        public override int GetHashCode()
        {
            // Mixes the same four fields Equals compares, so equal bounds always hash alike. For
            // non-negative values each term is a 32-bit left rotation by 13, 26 and 7 bits.
            return X ^ (Y << 13 | Y >> 19) ^ (Width << 26 | Width >> 6) ^ (Height << 7 | Height >> 25);
        }
    }
}
