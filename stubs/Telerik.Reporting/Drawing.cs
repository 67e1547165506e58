// Stand-in for Telerik Reporting's drawing types (not served here): values only.
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.Drawing
{
    public struct Unit
    {
        public Unit(double value, string type)
        {
            Value = value;
            Type = type;
        }

        public double Value { get; }

        public string Type { get; }

        public static Unit Cm(double value)
        {
            return new Unit(value, "cm");
        }

        public static Unit Point(double value)
        {
            return new Unit(value, "pt");
        }
    }

    public struct PointU
    {
        public PointU(Unit x, Unit y)
        {
            X = x;
            Y = y;
        }

        public Unit X { get; }

        public Unit Y { get; }
    }

    public struct SizeU
    {
        public SizeU(Unit width, Unit height)
        {
            Width = width;
            Height = height;
        }

        public Unit Width { get; }

        public Unit Height { get; }
    }

    public struct MarginsU
    {
        public MarginsU(Unit left, Unit right, Unit top, Unit bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public Unit Left { get; }

        public Unit Right { get; }

        public Unit Top { get; }

        public Unit Bottom { get; }
    }

    public enum BorderType
    {
        None,
        Solid,
        Double
    }

    public enum HorizontalAlign
    {
        Left,
        Center,
        Right
    }

    public class BorderStyle
    {
        public BorderType Default { get; set; }
    }

    public class Font
    {
        public Unit Size { get; set; }
    }

    public class Padding
    {
        public Unit Left { get; set; }

        public Unit Right { get; set; }
    }

    public class Style
    {
        public System.Drawing.Color BackgroundColor { get; set; }

        public System.Drawing.Color Color { get; set; }

        public System.Drawing.Color LineColor { get; set; }

        public Font Font { get; } = new Font();

        public Padding Padding { get; } = new Padding();

        public HorizontalAlign TextAlign { get; set; }

        public bool Visible { get; set; } = true;
    }

    public interface ISelector
    {
    }

    public class TypeSelector : ISelector
    {
        public TypeSelector(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    public class StyleRule
    {
        public List<ISelector> Selectors { get; } = new List<ISelector>();

        public Style Style { get; } = new Style();
    }
}

namespace Telerik.Reporting.Drawing.Shapes
{
    public enum LineDirection
    {
        EastWest,
        NorthSouth
    }

    public class LineShape
    {
        public LineShape(LineDirection direction)
        {
            Direction = direction;
        }

        public LineDirection Direction { get; }
    }
}
