// A stand-in for the XNA Framework 4.0, which no package registry serves for net48 under Mono.
// The types in this file do real work: the vector, matrix, quaternion, color and rectangle math
// as XNA defines it (right-handed, row vectors multiplied as v * M, angles in radians, float math).
using System;

namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public static float ToRadians(float degrees) => (float)(degrees * Math.PI / 180.0);
        public static float ToDegrees(float radians) => (float)(radians * 180.0 / Math.PI);
    }

    public struct Vector2 : IEquatable<Vector2>
    {
        public float X, Y;

        public Vector2(float x, float y) { X = x; Y = y; }

        public static Vector2 Zero => new Vector2(0, 0);

        public static float Distance(Vector2 a, Vector2 b)
        {
            float dx = a.X - b.X, dy = a.Y - b.Y;
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        public static Vector2 Multiply(Vector2 v, float s) => new Vector2(v.X * s, v.Y * s);

        // A zero vector becomes NaN, as scaling by 1/length does.
        public void Normalize()
        {
            float inv = 1f / (float)Math.Sqrt(X * X + Y * Y);
            X *= inv; Y *= inv;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.X + b.X, a.Y + b.Y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.X - b.X, a.Y - b.Y);
        public static Vector2 operator *(Vector2 v, float s) => new Vector2(v.X * s, v.Y * s);
        /// <summary>
        /// Only component-wise division by another Vector2 is defined here; XNA also divides a
        /// Vector2 by a float.
        /// </summary>
        public static Vector2 operator /(Vector2 a, Vector2 b) => new Vector2(a.X / b.X, a.Y / b.Y);
        public static bool operator ==(Vector2 a, Vector2 b) => a.X == b.X && a.Y == b.Y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);

        public bool Equals(Vector2 other) => this == other;
        public override bool Equals(object obj) => obj is Vector2 v && this == v;
        public override int GetHashCode() => X.GetHashCode() * 31 + Y.GetHashCode();
        public override string ToString() => "{X:" + X + " Y:" + Y + "}";
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

        public static Vector3 Zero => new Vector3(0, 0, 0);
        public static Vector3 One => new Vector3(1, 1, 1);
        public static Vector3 Up => new Vector3(0, 1, 0);
        public static Vector3 Forward => new Vector3(0, 0, -1);
        public static Vector3 Left => new Vector3(-1, 0, 0);

        /// <summary>
        /// Internal here, while XNA's Vector3.Dot and Vector3.Cross are public, so code outside
        /// this library cannot call them through this stub.
        /// </summary>
        internal static float Dot(Vector3 a, Vector3 b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        internal static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(Dot(d, d));
        }

        // A zero vector becomes NaN, as scaling by 1/length does.
        public void Normalize()
        {
            float inv = 1f / (float)Math.Sqrt(Dot(this, this));
            X *= inv; Y *= inv; Z *= inv;
        }

        public static Vector3 Normalize(Vector3 v)
        {
            v.Normalize();
            return v;
        }

        // v is a row vector with w = 1: v * M.
        public static Vector3 Transform(Vector3 v, Matrix m) => new Vector3(
            v.X * m.M11 + v.Y * m.M21 + v.Z * m.M31 + m.M41,
            v.X * m.M12 + v.Y * m.M22 + v.Z * m.M32 + m.M42,
            v.X * m.M13 + v.Y * m.M23 + v.Z * m.M33 + m.M43);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3 operator -(Vector3 v) => new Vector3(-v.X, -v.Y, -v.Z);
        public static Vector3 operator *(Vector3 a, Vector3 b) => new Vector3(a.X * b.X, a.Y * b.Y, a.Z * b.Z);
        public static Vector3 operator *(Vector3 v, float s) => new Vector3(v.X * s, v.Y * s, v.Z * s);
        public static Vector3 operator *(float s, Vector3 v) => new Vector3(v.X * s, v.Y * s, v.Z * s);
        public static Vector3 operator /(Vector3 v, float s) => new Vector3(v.X / s, v.Y / s, v.Z / s);
        public static bool operator ==(Vector3 a, Vector3 b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public bool Equals(Vector3 other) => this == other;
        public override bool Equals(object obj) => obj is Vector3 v && this == v;
        public override int GetHashCode() => (X.GetHashCode() * 31 + Y.GetHashCode()) * 31 + Z.GetHashCode();
        public override string ToString() => "{X:" + X + " Y:" + Y + " Z:" + Z + "}";
    }

    public struct Quaternion
    {
        public float X, Y, Z, W;

        /// <summary>
        /// Internal here, while XNA's four-float Quaternion constructor is public; outside code
        /// builds quaternions from Identity, CreateFromAxisAngle, products or by setting the public
        /// fields.
        /// </summary>
        internal Quaternion(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }

        public static Quaternion Identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion CreateFromAxisAngle(Vector3 axis, float angle)
        {
            float s = (float)Math.Sin(angle / 2), c = (float)Math.Cos(angle / 2);
            return new Quaternion(axis.X * s, axis.Y * s, axis.Z * s, c);
        }

        // Hamilton product: vector part w1 v2 + w2 v1 + v1 x v2, scalar part w1 w2 - v1 . v2.
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.W * b.X + b.W * a.X + (a.Y * b.Z - a.Z * b.Y),
            a.W * b.Y + b.W * a.Y + (a.Z * b.X - a.X * b.Z),
            a.W * b.Z + b.W * a.Z + (a.X * b.Y - a.Y * b.X),
            a.W * b.W - (a.X * b.X + a.Y * b.Y + a.Z * b.Z));
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14;
        public float M21, M22, M23, M24;
        public float M31, M32, M33, M34;
        public float M41, M42, M43, M44;

        /// <summary>
        /// Internal here, while XNA's sixteen-float Matrix constructor is public; outside code
        /// starts from Identity or a Create method and sets the public fields.
        /// </summary>
        internal Matrix(float m11, float m12, float m13, float m14, float m21, float m22, float m23, float m24,
                      float m31, float m32, float m33, float m34, float m41, float m42, float m43, float m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        public static Matrix Identity => new Matrix(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1);

        public static Matrix CreateTranslation(Vector3 p)
        {
            Matrix m = Identity;
            m.M41 = p.X; m.M42 = p.Y; m.M43 = p.Z;
            return m;
        }

        public static Matrix CreateScale(float x, float y, float z)
        {
            Matrix m = Identity;
            m.M11 = x; m.M22 = y; m.M33 = z;
            return m;
        }

        public static Matrix CreateScale(Vector3 scale) => CreateScale(scale.X, scale.Y, scale.Z);

        public static Matrix CreateRotationX(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            Matrix m = Identity;
            m.M22 = c; m.M23 = s; m.M32 = -s; m.M33 = c;
            return m;
        }

        public static Matrix CreateRotationY(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            Matrix m = Identity;
            m.M11 = c; m.M13 = -s; m.M31 = s; m.M33 = c;
            return m;
        }

        public static Matrix CreateRotationZ(float radians)
        {
            float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
            Matrix m = Identity;
            m.M11 = c; m.M12 = s; m.M21 = -s; m.M22 = c;
            return m;
        }

        public static Matrix CreateFromQuaternion(Quaternion q)
        {
            float xx = q.X * q.X, yy = q.Y * q.Y, zz = q.Z * q.Z;
            float xy = q.X * q.Y, xz = q.X * q.Z, yz = q.Y * q.Z;
            float xw = q.X * q.W, yw = q.Y * q.W, zw = q.Z * q.W;
            return new Matrix(
                1 - 2 * (yy + zz), 2 * (xy + zw), 2 * (xz - yw), 0,
                2 * (xy - zw), 1 - 2 * (xx + zz), 2 * (yz + xw), 0,
                2 * (xz + yw), 2 * (yz - xw), 1 - 2 * (xx + yy), 0,
                0, 0, 0, 1);
        }

        // The camera looks down its own -Z; the rows hold the camera axes column-wise.
        public static Matrix CreateLookAt(Vector3 position, Vector3 target, Vector3 up)
        {
            Vector3 z = Vector3.Normalize(position - target);
            Vector3 x = Vector3.Normalize(Vector3.Cross(up, z));
            Vector3 y = Vector3.Cross(z, x);
            return new Matrix(
                x.X, y.X, z.X, 0,
                x.Y, y.Y, z.Y, 0,
                x.Z, y.Z, z.Z, 0,
                -Vector3.Dot(x, position), -Vector3.Dot(y, position), -Vector3.Dot(z, position), 1);
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlaneDistance, float farPlaneDistance)
        {
            if (fieldOfView <= 0 || fieldOfView >= Math.PI) throw new ArgumentOutOfRangeException(nameof(fieldOfView));
            if (nearPlaneDistance <= 0) throw new ArgumentOutOfRangeException(nameof(nearPlaneDistance));
            if (farPlaneDistance <= 0) throw new ArgumentOutOfRangeException(nameof(farPlaneDistance));
            if (nearPlaneDistance >= farPlaneDistance) throw new ArgumentOutOfRangeException(nameof(nearPlaneDistance));
            float yScale = 1f / (float)Math.Tan(fieldOfView / 2);
            float xScale = yScale / aspectRatio;
            float depth = nearPlaneDistance - farPlaneDistance;
            return new Matrix(
                xScale, 0, 0, 0,
                0, yScale, 0, 0,
                0, 0, farPlaneDistance / depth, -1,
                0, 0, nearPlaneDistance * farPlaneDistance / depth, 0);
        }

        public static Matrix Transpose(Matrix m) => new Matrix(
            m.M11, m.M21, m.M31, m.M41,
            m.M12, m.M22, m.M32, m.M42,
            m.M13, m.M23, m.M33, m.M43,
            m.M14, m.M24, m.M34, m.M44);

        // General inverse by Gauss-Jordan elimination with partial pivoting (in double). A singular
        // matrix divides by a zero pivot, so its "inverse" holds infinities or NaN.
        public static Matrix Invert(Matrix m)
        {
            double[,] a = new double[4, 8];
            float[] src = m.ToArray();
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++) a[r, c] = src[r * 4 + c];
                a[r, 4 + r] = 1;
            }
            for (int col = 0; col < 4; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < 4; r++)
                    if (Math.Abs(a[r, col]) > Math.Abs(a[pivot, col])) pivot = r;
                if (pivot != col)
                    for (int c = 0; c < 8; c++) { double t = a[col, c]; a[col, c] = a[pivot, c]; a[pivot, c] = t; }
                double inv = 1.0 / a[col, col];
                for (int c = 0; c < 8; c++) a[col, c] *= inv;
                for (int r = 0; r < 4; r++)
                {
                    if (r == col) continue;
                    double f = a[r, col];
                    if (f != 0)
                        for (int c = 0; c < 8; c++) a[r, c] -= f * a[col, c];
                }
            }
            float[] dst = new float[16];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++) dst[r * 4 + c] = (float)a[r, 4 + c];
            return FromArray(dst);
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            float[] x = a.ToArray(), y = b.ToArray(), p = new float[16];
            for (int r = 0; r < 4; r++)
                for (int c = 0; c < 4; c++)
                    p[r * 4 + c] = x[r * 4] * y[c] + x[r * 4 + 1] * y[4 + c] + x[r * 4 + 2] * y[8 + c] + x[r * 4 + 3] * y[12 + c];
            return FromArray(p);
        }

        float[] ToArray() => new[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };

        static Matrix FromArray(float[] v) => new Matrix(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7],
                                                         v[8], v[9], v[10], v[11], v[12], v[13], v[14], v[15]);
    }

    public struct Color : IEquatable<Color>
    {
        /// <summary>
        /// XNA exposes R, G, B and A as public read-write properties; here they are internal with
        /// private setters, so code outside this library can neither read nor set a single
        /// component.
        /// </summary>
        internal byte R { get; private set; }
        internal byte G { get; private set; }
        internal byte B { get; private set; }
        internal byte A { get; private set; }

        // Components 0..255 (clamped), opaque.
        public Color(int r, int g, int b) : this()
        {
            R = Clamp(r); G = Clamp(g); B = Clamp(b); A = 255;
        }

        // Components 0..1 (clamped), scaled to 0..255 and rounded.
        public Color(float r, float g, float b, float a) : this()
        {
            R = Unit(r); G = Unit(g); B = Unit(b); A = Unit(a);
        }

        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);

        public static Color operator *(Color c, float scale)
        {
            Color r = default(Color);
            r.R = Scale(c.R, scale); r.G = Scale(c.G, scale); r.B = Scale(c.B, scale); r.A = Scale(c.A, scale);
            return r;
        }

        public static bool operator ==(Color a, Color b) => a.R == b.R && a.G == b.G && a.B == b.B && a.A == b.A;
        public static bool operator !=(Color a, Color b) => !(a == b);

        public bool Equals(Color other) => this == other;
        public override bool Equals(object obj) => obj is Color c && this == c;
        public override int GetHashCode() => R | G << 8 | B << 16 | A << 24;
        public override string ToString() => "{R:" + R + " G:" + G + " B:" + B + " A:" + A + "}";

        static byte Clamp(int v) => (byte)(v < 0 ? 0 : v > 255 ? 255 : v);
        static byte Unit(float v) => (byte)(v > 1 ? 255 : v > 0 ? (int)(v * 255f + 0.5f) : 0);
        static byte Scale(byte v, float s)
        {
            float f = v * s;
            return (byte)(f > 255 ? 255 : f > 0 ? (int)f : 0);
        }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height) { X = x; Y = y; Width = width; Height = height; }

        // Strict overlap: rectangles that only share an edge do not intersect.
        public bool Intersects(Rectangle other) =>
            other.X < X + Width && X < other.X + other.Width && other.Y < Y + Height && Y < other.Y + other.Height;
    }
}
