/*
 * Two-way link between a shared bool variable and the first Toggle found on this object or its
 * children. Enabling pushes the stored value into the toggle, and the value-changed handler writes
 * back. Without a toggle only the variable is updated.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableVariables;

public class UpdatableBoolVariable : MonoBehaviour
{
    public BoolVariable boolVariable;

    protected void Awake()
    {
        if (GetComponentInChildren<Toggle>() != null)
        {
            GetComponentInChildren<Toggle>().isOn = boolVariable.Value;
        }
    }

    protected void OnEnable()
    {
        if (GetComponentInChildren<Toggle>() != null)
        {
            GetComponentInChildren<Toggle>().isOn = boolVariable.Value;
        }
    }

    public void OnValueUpdated(bool _value)
    {
        boolVariable.Value = _value;

        if (GetComponentInChildren<Toggle>() != null)
        {
            // Echoing the stored value back keeps the toggle matched to the variable.
            GetComponentInChildren<Toggle>().isOn = boolVariable.Value;
        }
    }
}
