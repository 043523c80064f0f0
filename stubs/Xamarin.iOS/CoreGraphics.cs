// Stand-in for Xamarin.iOS CoreGraphics: the geometry types the project calls.
using System;
using nfloat = System.Runtime.InteropServices.NFloat;

namespace CoreGraphics
{
    public struct CGPoint
    {
        public nfloat X;
        public nfloat Y;
        public static readonly CGPoint Empty;
        public CGPoint(nfloat x, nfloat y) { X = x; Y = y; }
        public CGPoint(double x, double y) { X = (nfloat)x; Y = (nfloat)y; }
        public override string ToString() { return "{" + X + ", " + Y + "}"; }
    }

    public struct CGSize
    {
        public nfloat Width;
        public nfloat Height;
        public static readonly CGSize Empty;
        public CGSize(nfloat width, nfloat height) { Width = width; Height = height; }
        public CGSize(double width, double height) { Width = (nfloat)width; Height = (nfloat)height; }
    }

    public struct CGRect
    {
        public CGPoint Location;
        public CGSize Size;
        public static readonly CGRect Empty;
        public CGRect(nfloat x, nfloat y, nfloat width, nfloat height) { Location = new CGPoint(x, y); Size = new CGSize(width, height); }
        public CGRect(double x, double y, double width, double height) : this((nfloat)x, (nfloat)y, (nfloat)width, (nfloat)height) { }
        public static implicit operator CGRect(System.Drawing.RectangleF rect) { return new CGRect(rect.X, rect.Y, rect.Width, rect.Height); }
        public nfloat X { get { return Location.X; } set { Location.X = value; } }
        public nfloat Y { get { return Location.Y; } set { Location.Y = value; } }
        public nfloat Width { get { return Size.Width; } set { Size.Width = value; } }
        public nfloat Height { get { return Size.Height; } set { Size.Height = value; } }
        public nfloat Left { get { return X; } }
        public nfloat Top { get { return Y; } }
        public nfloat Right { get { return X + Width; } }
        public nfloat Bottom { get { return Y + Height; } }
        public bool Contains(CGPoint point) { return point.X >= X && point.X < Right && point.Y >= Y && point.Y < Bottom; }
        public nfloat GetMaxY() { return Y + Height; }
    }
}
