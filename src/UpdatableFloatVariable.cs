/*
 * Links a shared float variable to a child InputField and Slider. Both controls are loaded from
 * the variable on Awake and on each enable. The string handler parses text input into the
 * variable. The float handler stores slider input and labels it.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableVariables;

public class UpdatableFloatVariable : MonoBehaviour
{
    public FloatVariable floatVariable;

    protected void Awake()
    {
        if (GetComponentInChildren<InputField>() != null)
        {
            GetComponentInChildren<InputField>().text = floatVariable.Value.ToString();
        }

        if (GetComponentInChildren<Slider>() != null)
        {
            GetComponentInChildren<Slider>().value = floatVariable.Value;
        }
    }

    protected void OnEnable()
    {
        if (GetComponentInChildren<InputField>() != null)
        {
            GetComponentInChildren<InputField>().text = floatVariable.Value.ToString();
        }

        if (GetComponentInChildren<Slider>() != null)
        {
            GetComponentInChildren<Slider>().value = floatVariable.Value;
        }
    }

    public void OnValueUpdated(string _value)
    {
        // float.Parse uses the current culture and throws on empty or non-numeric text.
        floatVariable.Value = float.Parse(_value);
    }

    public void OnValueUpdated(float _value)
    {
        floatVariable.Value = _value;

        if (GetComponentInChildren<Slider>() != null)
        {
            // The label is the first child Text and shows the variable asset's name followed by
            // the raw value, for example "Speed: 2.5".
            GetComponentInChildren<Text>().text = floatVariable.name + ": " + _value;  
        }
    }
}
