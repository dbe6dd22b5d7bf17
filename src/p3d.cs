using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ball path: where the ball is and how it moves at the start of the engine state. The ball
/// flies under gravity, bounces and then rolls to a stop, by the physics of the cBall given.
/// </summary>
public class p3d {
    /// <summary>Reach height: points above it can't be played.</summary>
    public const float REACH_HEIGHT = 2.3f;

    public v3d pos;
    public v3d vel;
    List<float> segStart;
    List<v3d> segPos;
    List<v3d> segVel;
    List<int> segType;

    public p3d(v3d pos, v3d vel) {
        this.pos = v3d.clone (pos);
        this.vel = v3d.clone (vel);
    }

    /// <summary>
    /// Splits the path into flights (type 0), a roll (1) and rest (2).
    /// </summary>
    void build(cBall ball) {
        this.segStart = new List<float> ();
        this.segPos = new List<v3d> ();
        this.segVel = new List<v3d> ();
        this.segType = new List<int> ();
        float t = 0f;
        v3d p = v3d.clone (this.pos);
        v3d v = v3d.clone (this.vel);
        if (p.vz < 0f) {
            p.vz = 0f;
        }
        for (int bounces = 0; bounces < 8 && (p.vz > 0.01f || v.vz > ball.minBounceSpeed); bounces++) {
            this.addSegment (t, p, v, 0);
            float flight = (v.vz + Mathf.Sqrt (v.vz * v.vz + 2f * ball.gravity * p.vz)) / ball.gravity;
            p = new v3d (p.vx + v.vx * flight, p.vy + v.vy * flight, 0f);
            v = new v3d (v.vx * ball.bounceGrip, v.vy * ball.bounceGrip, -(v.vz - ball.gravity * flight) * ball.bounce);
            t += flight;
        }
        v.vz = 0f;
        float speed = v3d.length (v);
        if (speed > 0f) {
            this.addSegment (t, p, v, 1);
            float roll = speed / ball.rollDecel;
            p = v3d.add (p, v3d.scale (v, 0.5f * roll, true), true);
            t += roll;
        }
        this.addSegment (t, p, new v3d (0f, 0f, 0f), 2);
    }

    void addSegment(float t, v3d p, v3d v, int type) {
        this.segStart.Add (t);
        this.segPos.Add (v3d.clone (p));
        this.segVel.Add (v3d.clone (v));
        this.segType.Add (type);
    }

    int segment(cBall ball, float t) {
        if (this.segStart == null) {
            this.build (ball);
        }
        int i = 0;
        while (i + 1 < this.segStart.Count && this.segStart [i + 1] <= t) {
            i++;
        }
        return i;
    }

    public v3d getPosition(cBall ball, float t) {
        int i = this.segment (ball, t);
        float d = Mathf.Max (0f, t - this.segStart [i]);
        v3d p = this.segPos [i];
        v3d v = this.segVel [i];
        if (this.segType [i] == 0) {
            return new v3d (p.vx + v.vx * d, p.vy + v.vy * d, Mathf.Max (0f, p.vz + v.vz * d - 0.5f * ball.gravity * d * d));
        }
        if (this.segType [i] == 1) {
            float k = d - 0.5f * ball.rollDecel * d * d / v3d.length (v);
            return new v3d (p.vx + v.vx * k, p.vy + v.vy * k, 0f);
        }
        return v3d.clone (p);
    }

    public v3d getVelocity(cBall ball, float t) {
        int i = this.segment (ball, t);
        float d = Mathf.Max (0f, t - this.segStart [i]);
        v3d v = this.segVel [i];
        if (this.segType [i] == 0) {
            return new v3d (v.vx, v.vy, v.vz - ball.gravity * d);
        }
        if (this.segType [i] == 1) {
            return v3d.scale (v, 1f - ball.rollDecel * d / v3d.length (v), true);
        }
        return new v3d (0f, 0f, 0f);
    }

    /// <summary>
    /// The ball's position every timeStep seconds for the given time; point i is at i x
    /// timeStep. Without includeStart point 0 repeats point 1, so a kick can't be met at once.
    /// </summary>
    public v3d[] genPoints(cBall ball, float seconds, float timeStep, bool includeStart) {
        int n = (int)(seconds / timeStep) + 1;
        v3d[] points = new v3d[n];
        for (int i = 0; i < n; i++) {
            points [i] = this.getPosition (ball, (includeStart || i > 0 ? i : 1) * timeStep);
        }
        return points;
    }

    /// <summary>
    /// The indices of the points a player can play (below REACH_HEIGHT), thinned evenly to at
    /// most maxPoints; with keepLast the last playable point is always kept.
    /// </summary>
    public static List<int> prunePoints(v3d[] points, int maxPoints, bool keepLast) {
        List<int> playable = new List<int> ();
        for (int i = 0; i < points.Length; i++) {
            if (points [i].vz < REACH_HEIGHT) {
                playable.Add (i);
            }
        }
        int step = Mathf.Max (1, (playable.Count + maxPoints - 1) / maxPoints);
        List<int> list = new List<int> ();
        for (int i = 0; i < playable.Count; i += step) {
            list.Add (playable [i]);
        }
        if (keepLast && playable.Count > 0 && list [list.Count - 1] != playable [playable.Count - 1]) {
            list.Add (playable [playable.Count - 1]);
        }
        return list;
    }
}
