/*
 * Copies a RandomMinMaxVariable's two ranges into the first four child InputFields on Awake and
 * writes edited text back through four handlers. Child order is fixed: index 0 and 1 hold
 * MinRangeValue min and max, and index 2 and 3 hold MaxRangeValue min and max.
 */
using ScriptableVariables;
using UnityEngine;
using UnityEngine.UI;

public class UpdatableRandomMinMaxVariable : MonoBehaviour
{
    public RandomMinMaxVariable randomMinMaxVariable;

    protected void Awake()
    {
        GetComponentsInChildren<InputField>()[0].text = randomMinMaxVariable.MinRangeValue.MinValue.ToString();
        GetComponentsInChildren<InputField>()[1].text = randomMinMaxVariable.MinRangeValue.MaxValue.ToString();
        GetComponentsInChildren<InputField>()[2].text = randomMinMaxVariable.MaxRangeValue.MinValue.ToString();
        GetComponentsInChildren<InputField>()[3].text = randomMinMaxVariable.MaxRangeValue.MaxValue.ToString();
    }

    public void OnMinRangeMinValueUpdated(string _value)
    {
        // float.Parse uses the current culture and throws on empty or non-numeric text, so the
        // value stays as it was.
        randomMinMaxVariable.MinRangeValue.MinValue = float.Parse(_value);
    }

    public void OnMinRangeMaxValueUpdated(string _value)
    {
        randomMinMaxVariable.MinRangeValue.MaxValue = float.Parse(_value);
    }

    public void OnMaxRangeMinValueUpdated(string _value)
    {
        randomMinMaxVariable.MaxRangeValue.MinValue = float.Parse(_value);
    }

    public void OnMaxRangeMaxValueUpdated(string _value)
    {
        randomMinMaxVariable.MaxRangeValue.MaxValue = float.Parse(_value);
    }
}
