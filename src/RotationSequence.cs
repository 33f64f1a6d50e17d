/*
 * Holds a looping list of rotation phases, each a speed and a duration, built from text or from
 * one phase. Callers keep their own phase counter and pass it by reference to step through the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using UnityEngine;

[Serializable, DataContract]
public class RotationSequence {
    
    [SerializeField, DataMember]
    private List<RotationPhase> phases = new List<RotationPhase>();

    private void SetFromString(string text) {
        phases.Clear();
        // The text is semicolon-separated phases, each written as "speed,time", so "30,2;-15,1"
        // yields two phases.
        var segments = text.Split(';');
        foreach(var segment in segments)
            phases.Add(new RotationPhase(segment));
    }

    /// <summary>
    /// Phase count increases by ONE 
    /// OR a default phase is returned if the sequence is empty
    /// </summary>
    public RotationPhase GetNextPhase(ref int phaseCounter) {
        if (phases.Count == 0)
            return new RotationPhase();
        // The counter wraps by modulo: with 3 phases, counters 0, 1, 2 and 3 return phases 0, 1, 2
        // and 0.
        var p = phases[phaseCounter % phases.Count];
        ++phaseCounter;
        return p;
    }

    public void InitBySinglePhase(RotationPhase phase) {
        phases.Clear();
        phases.Add(phase);
    }
}

[Serializable, DataContract]
public struct RotationPhase {
    [DataMember] public float speed;
    [DataMember] public float time;

    public RotationPhase(string text) {
        var nums = text.Split(',');
        // The invariant culture makes a dot the decimal separator regardless of the device locale.
        speed = float.Parse(nums[0], CultureInfo.InvariantCulture);
        time = float.Parse(nums[1], CultureInfo.InvariantCulture);
    }
    
    public RotationPhase(float speed, float time) {
        this.speed = speed;
        this.time = time;
    }
}
