/*
 * Keeps a sibling Slider's bounds tied to a shared float variable. With listenMin the minimum
 * copies the variable and with listenMax the maximum does; an unset flag keeps the slider's
 * current bound.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptableVariables;

public class ScriptableSliderListener : MonoBehaviour
{
    public FloatVariable floatVariable;
    public bool listenMax;
    public bool listenMin;

    public void Awake()
    {
        GetComponent<Slider>().minValue = (listenMin) ? floatVariable.Value : GetComponent<Slider>().minValue;
        GetComponent<Slider>().maxValue = (listenMax) ? floatVariable.Value : GetComponent<Slider>().maxValue;
    }

    protected void OnEnable()
    {
        GetComponent<Slider>().minValue = (listenMin) ? floatVariable.Value : GetComponent<Slider>().minValue;
        GetComponent<Slider>().maxValue = (listenMax) ? floatVariable.Value : GetComponent<Slider>().maxValue;
    }

    /// <summary>
    /// Re-applied every frame so that changes made elsewhere to the variable move the bound without
    /// any event.
    /// </summary>
    void Update()
    {
        GetComponent<Slider>().minValue = (listenMin) ? floatVariable.Value : GetComponent<Slider>().minValue;
        GetComponent<Slider>().maxValue = (listenMax) ? floatVariable.Value : GetComponent<Slider>().maxValue;
    }
}
