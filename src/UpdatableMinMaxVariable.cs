/*
 * Edits a shared min-max variable through two child InputFields, filled on Awake and parsed back
 * by two handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableVariables;

public class UpdatableMinMaxVariable : MonoBehaviour
{
    public MinMaxVariable minMaxVariable;

    protected void Awake()
    {
        // Assume that there's two input fields ONLY - min and max

        GetComponentsInChildren<InputField>()[0].text = minMaxVariable.MinValue.ToString();
        // Order follows the child hierarchy: index 0 is min and index 1 is max, so reordering the
        // fields swaps them.
        GetComponentsInChildren<InputField>()[1].text = minMaxVariable.MaxValue.ToString();
    }

    public void OnMinValueUpdated(string _value)
    {
        minMaxVariable.MinValue = float.Parse(_value);
    }

    public void OnMaxValueUpdated(string _value)
    {
        // Parsing throws on empty or non-numeric text, and nothing here keeps max at or above min.
        minMaxVariable.MaxValue = float.Parse(_value);   
    }
}
