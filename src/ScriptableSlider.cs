using System;
using UnityEngine;
using UnityEngine.UI;
using ScriptableVariables;

public class ScriptableSlider : Slider
{
    /// [SerializeField] so we can set this value from the Unity Editor
    [SerializeField] public FloatVariable floatVariable;

    protected override void Start()
    {
        base.Start();

        // Moves the slider to the stored value and pushes it through the handler to build the label.
        value = floatVariable.Value;
        OnUpdateValue(floatVariable.Value);
    }

    public void OnUpdateValue(float _value)
    {
        floatVariable.Value = _value;

        this.GetComponentInChildren<Text>().text = string.Format(GetVariableName(true) + (this.wholeNumbers ? ": {0:0}" : ": {0:0.00}"), this.value);
    }

    string GetVariableName(bool _includeSpaces)
    {
        // A name like "Slider (Run Speed)" becomes "Run Speed", or "RunSpeed" without spaces.
        return this.name.Replace("Slider (", string.Empty).Replace(")", string.Empty).Replace(" ", _includeSpaces ? " " : string.Empty);
    }
}
