/*
 * Sorts member transforms into a fixed xLength by zLength grid of square cells, each Increment
 * wide and anchored at this object's position, so the nearest member can be found without scanning
 * them all. Callers keep the cell indices they are handed back and pass them in again on later
 * updates and removal. findNearest searches outward from the seeker's cell, ring by ring. The
 * count fields only tally calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team : MonoBehaviour {
    public float Increment;
    public int xLength;
    public int zLength;
    /// <summary>
    /// roster[x, z] lists the transforms whose last reported position rounds into that cell.
    /// </summary>
    private List<Transform> [ , ] roster;
    public int initializationCount;
    public int updateCount;
    public int removeCount;
    public int findCount;

    void Awake() {
        CheckInitRoster();
    }
    
	// Use this for initialization
    private void CheckInitRoster() {
        if (roster == null) {
            roster = new List<Transform>[xLength, zLength];
            for (int i = 0; i < xLength; i++) {
                for (int j = 0; j < zLength; j++) {
                    roster[i, j] = new List<Transform>();
                }
            }
            initializationCount = 0;
            updateCount = 0;
            removeCount = 0;
            findCount = 0;
        }
    }
    public void InitializePosition(Transform reporter, out int x, out int z) {
        CheckInitRoster();
        Vector3 p = reporter.position - this.transform.position;
        // Positions are rounded to the nearest cell and clamped, so anything outside the grid
        // lands in an edge cell. For example, Increment 2 and offset x 5.2 give 2.6, which rounds
        // to 3.
        x = Mathf.RoundToInt(p.x / Increment);
        x = Mathf.Max(0, Mathf.Min(x, xLength - 1));
        z = Mathf.RoundToInt(p.z / Increment);
        z = Mathf.Max(0, Mathf.Min(z, zLength - 1));
        roster[x, z].Add(reporter);
        initializationCount++;
    }
    /// <summary>
    /// xold and zold must be the indices last handed back, or Remove finds nothing.
    /// </summary>
    public void RemovePosition(Transform reporter, int xold, int zold) {
        roster[xold, zold].Remove(reporter);
        removeCount++;
    }

    public void UpdatePosition(Transform reporter, ref int x, ref int z) {
        int xold = x;
        int zold = z;
        Vector3 p = reporter.position - this.transform.position;
        x = Mathf.RoundToInt(p.x / Increment);
        x = Mathf.Max(0, Mathf.Min(x, xLength - 1));
        z = Mathf.RoundToInt(p.z / Increment);
        z = Mathf.Max(0, Mathf.Min(z, zLength - 1));
        if (x == xold && z == zold) {
            return;
        }
        roster[xold, zold].Remove(reporter);
        roster[x, z].Add(reporter);
        updateCount++;
    }
    public Transform findNearest(Transform seeker, float radius) {
        findCount++;
        Vector3 p = seeker.position;
        Vector3 temp = p - this.transform.position;
        int xstart = Mathf.RoundToInt(temp.x / Increment);
        xstart = Mathf.Max(0, Mathf.Min(xstart, xLength - 1));
        int zstart = Mathf.RoundToInt(temp.z / Increment);
        zstart = Mathf.Max(0, Mathf.Min(zstart, zLength - 1));

        // For example, radius 5 and Increment 2 give RoundToInt(3.0) = 3 rings.
        int maxlayer = Mathf.RoundToInt(radius / Increment + 0.5f);
        Transform nearest = null;
        // rsq starts at the radius squared, so members beyond radius are never returned; null
        // means none was in range.
        float rsq = radius * radius;
        ransack(xstart, zstart, p, ref nearest, ref rsq);
        int layer = 1;
        // Search ever wider rings of roster spaces within the radius until someone is found.
        for (; nearest == null && layer <= maxlayer; layer++) {
            // The top and bottom rows include the ring's corners, and the side loops skip them, so
            // no cell is searched twice.
            for (int i = xstart - layer; i <= xstart + layer; i++) {
                ransack(i, zstart - layer, p, ref nearest, ref rsq);
                ransack(i, zstart + layer, p, ref nearest, ref rsq);
            }
            for (int i = zstart - layer + 1; i < zstart + layer; i++) {
                ransack(xstart - layer, i, p, ref nearest, ref rsq);
                ransack(xstart + layer, i, p, ref nearest, ref rsq);
            }
        }
        // Search the remaining rings that may still hold someone closer.
        maxlayer = Mathf.RoundToInt(Mathf.Sqrt(rsq) / Increment + 0.5f);
        // For example, a first hit at distance 3 with Increment 2 gives maxlayer 2. If nothing was
        // found, rsq is unchanged and layer already exceeds maxlayer, so this loop does not run.
        for (; layer <= maxlayer; layer++) {
            for (int i = xstart - layer; i <= xstart + layer; i++) {
                ransack(i, zstart - layer, p, ref nearest, ref rsq);
                ransack(i, zstart + layer, p, ref nearest, ref rsq);
            }
            for (int i = zstart - layer + 1; i < zstart + layer; i++) {
                ransack(xstart - layer, i, p, ref nearest, ref rsq);
                ransack(xstart + layer, i, p, ref nearest, ref rsq);
            }
        }
        return nearest;
    }
    private void ransack(int x, int z, Vector3 p, ref Transform nearest, ref float rsq) {
        if (x < 0 || z < 0 || x >= xLength || z >= zLength) { return; }
        foreach (Transform member in roster[x, z]) {
            if (member == null) { continue; }
            Vector3 dv = member.position - p;
            if (dv.sqrMagnitude < rsq) {
                nearest = member;
                rsq = dv.sqrMagnitude;
            }
        }
    }
	// Update is called once per frame
	void Update () {
		
	}
}
