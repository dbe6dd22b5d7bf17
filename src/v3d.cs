using System;

/// <summary>
/// A point or size on the pitch plane, in metres or percent.
/// </summary>
public class v2d {
    public float x;
    public float y;

    public v2d(float x, float y) {
        this.x = x;
        this.y = y;
    }
}

/// <summary>
/// A point or velocity on the pitch: x along the length (goals at x = -52 and 52), y across,
/// z up, in metres. The static operations take a copy flag: true returns a new v3d, false
/// changes the first argument in place and returns it.
/// </summary>
public class v3d {
    public float vx;
    public float vy;
    public float vz;

    public v3d(float x, float y, float z) {
        this.vx = x;
        this.vy = y;
        this.vz = z;
    }

    static v3d target(v3d a, bool copy) {
        return copy ? new v3d(a.vx, a.vy, a.vz) : a;
    }

    public static v3d clone(v3d a) {
        return new v3d(a.vx, a.vy, a.vz);
    }

    public static v3d add(v3d a, v3d b, bool copy) {
        v3d r = target(a, copy);
        r.vx += b.vx;
        r.vy += b.vy;
        r.vz += b.vz;
        return r;
    }

    public static v3d sub(v3d a, v3d b, bool copy) {
        v3d r = target(a, copy);
        r.vx -= b.vx;
        r.vy -= b.vy;
        r.vz -= b.vz;
        return r;
    }

    public static v3d scale(v3d a, float s, bool copy) {
        v3d r = target(a, copy);
        r.vx *= s;
        r.vy *= s;
        r.vz *= s;
        return r;
    }

    /// <summary>
    /// A zero vector stays zero.
    /// </summary>
    public static v3d normalize(v3d a, bool copy) {
        float l = length(a);
        return l > 0f ? scale(a, 1f / l, copy) : target(a, copy);
    }

    public static float lengthSquared(v3d a) {
        return a.vx * a.vx + a.vy * a.vy + a.vz * a.vz;
    }

    public static float length(v3d a) {
        return (float)Math.Sqrt(lengthSquared(a));
    }

    public static float distSquared(v3d a, v3d b) {
        float x = a.vx - b.vx, y = a.vy - b.vy, z = a.vz - b.vz;
        return x * x + y * y + z * z;
    }

    public static float dist(v3d a, v3d b) {
        return (float)Math.Sqrt(distSquared(a, b));
    }

    /// <summary>
    /// The distance on the ground, height left out.
    /// </summary>
    public static float xyDistanceTo(v3d a, v3d b) {
        float x = a.vx - b.vx, y = a.vy - b.vy;
        return (float)Math.Sqrt(x * x + y * y);
    }

    public static v3d flattenZ(v3d a, bool copy) {
        v3d r = target(a, copy);
        r.vz = 0f;
        return r;
    }

    public static v3d rotateXY(v3d a, float angle, bool copy) {
        v3d r = target(a, copy);
        float c = (float)Math.Cos(angle), s = (float)Math.Sin(angle);
        float x = r.vx * c - r.vy * s;
        r.vy = r.vx * s + r.vy * c;
        r.vx = x;
        return r;
    }

    /// <summary>
    /// Sets the length on the ground and keeps the height.
    /// </summary>
    public static v3d setLengthXY(v3d a, float len, bool copy) {
        v3d r = target(a, copy);
        float l = (float)Math.Sqrt(r.vx * r.vx + r.vy * r.vy);
        if (l > 0f) {
            r.vx *= len / l;
            r.vy *= len / l;
        }
        return r;
    }

    /// <summary>
    /// The point of the segment a..b nearest to p.
    /// </summary>
    public static v3d minPathToLine(v3d p, v3d a, v3d b) {
        v3d ab = sub(b, a, true);
        float l2 = lengthSquared(ab);
        float t = 0f;
        if (l2 > 0f) {
            t = ((p.vx - a.vx) * ab.vx + (p.vy - a.vy) * ab.vy + (p.vz - a.vz) * ab.vz) / l2;
            t = Math.Max(0f, Math.Min(1f, t));
        }
        return add(scale(ab, t, false), a, false);
    }

    /// <summary>
    /// Turns a pitch point or velocity into the frame of a side attacking toward direction
    /// (+1 or -1), where that side always attacks +x; the same call turns it back.
    /// </summary>
    public static v3d pitchPos(int direction, v3d a, bool copy) {
        v3d r = target(a, copy);
        r.vx *= direction;
        r.vy *= direction;
        return r;
    }
}
