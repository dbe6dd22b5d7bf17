using System.Collections.Generic;

/// <summary>
/// A player's path through the current engine state: sections of constant acceleration, each
/// starting at time t (seconds from the state's start). At stop the player halts and stays
/// where he is.
/// </summary>
public class cRun {
    public class cRunSection {
        public float t;
        public v3d pos;
        public v3d vel;
        public v3d acc;
    }

    public List<cRunSection> sections = new List<cRunSection> ();
    public float stop;

    public int numSections {
        get { return this.sections.Count; }
    }

    public cRun(v3d pos, v3d vel, float t, v3d acc) {
        addSection (this, t, pos, vel, acc);
        this.stop = t;
    }

    public static void addSection(cRun run, float t, v3d pos, v3d vel, v3d acc) {
        run.sections.Add (new cRunSection {
            t = t,
            pos = v3d.clone (pos),
            vel = v3d.clone (vel),
            acc = acc == null ? new v3d (0f, 0f, 0f) : v3d.clone (acc)
        });
    }

    cRunSection sectionAt(float t) {
        cRunSection s = this.sections [0];
        foreach (cRunSection current in this.sections) {
            if (current.t <= t) {
                s = current;
            }
        }
        return s;
    }

    public v3d getPosition(float t) {
        if (t > this.stop) {
            t = this.stop;
        }
        cRunSection s = this.sectionAt (t);
        float d = t - s.t;
        v3d p = v3d.add (s.pos, v3d.scale (s.vel, d, true), true);
        return v3d.add (p, v3d.scale (s.acc, 0.5f * d * d, true), false);
    }

    /// <summary>
    /// Zero once the run has stopped.
    /// </summary>
    public v3d getVelocity(float t) {
        if (t > this.stop) {
            return new v3d (0f, 0f, 0f);
        }
        cRunSection s = this.sectionAt (t);
        return v3d.add (s.vel, v3d.scale (s.acc, t - s.t, true), true);
    }

    /// <summary>
    /// Stretches the run in time by factor: the same path, walked more slowly.
    /// </summary>
    public static void scale(cRun run, float factor) {
        foreach (cRunSection s in run.sections) {
            s.t *= factor;
            v3d.scale (s.vel, 1f / factor, false);
            v3d.scale (s.acc, 1f / (factor * factor), false);
        }
        run.stop *= factor;
    }

    /// <summary>
    /// Brakes from the speed at stop to rest at the given deceleration, and moves stop to the
    /// moment of rest.
    /// </summary>
    public static void AddStop(cRun run, float deceleration) {
        v3d vel = run.getVelocity (run.stop);
        float speed = v3d.length (vel);
        if (speed > 0f) {
            v3d acc = v3d.scale (vel, -deceleration / speed, true);
            addSection (run, run.stop, run.getPosition (run.stop), vel, acc);
            run.stop += speed / deceleration;
        }
    }

    /// <summary>
    /// The rest of the run after time interval, as a run that starts at 0.
    /// </summary>
    public cRun remainder(float interval) {
        cRun run = new cRun (this.getPosition (interval), this.getVelocity (interval), 0f, this.sectionAt (interval).acc);
        foreach (cRunSection s in this.sections) {
            if (s.t > interval) {
                addSection (run, s.t - interval, s.pos, s.vel, s.acc);
            }
        }
        run.stop = this.stop - interval;
        return run;
    }
}
