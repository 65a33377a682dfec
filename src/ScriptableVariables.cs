using UnityEngine;

// Shared tuning values kept as assets, so scripts and debug widgets read and write the same one.
namespace ScriptableVariables
{
    public class FloatVariable : ScriptableObject
    {
        public float Value;
    }

    public class BoolVariable : ScriptableObject
    {
        public bool Value;
    }

    public class MinMaxVariable : ScriptableObject
    {
        public float MinValue;
        public float MaxValue;

        public void SetValue(float _min, float _max)
        {
            MinValue = _min;
            MaxValue = _max;
        }

        /// <summary>
        /// The value at t between min (0) and max (1).
        /// </summary>
        public float Interpolate(float _t)
        {
            return Mathf.Lerp(MinValue, MaxValue, _t);
        }
    }

    public class RandomMinMaxVariable : ScriptableObject
    {
        public MinMaxVariable MinRangeValue;
        public MinMaxVariable MaxRangeValue;
    }
}
