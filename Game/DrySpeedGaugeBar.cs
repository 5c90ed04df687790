using UnityEngine;

/// <summary>
/// The drying gauge, a slider on the same object. Registering in Awake restores the value
/// saved with a continued round.
/// </summary>
public class DrySpeedGaugeBar : MonoBehaviour {

    UISlider uiSlider;

    void Awake()
    {
        // The slider is taken first, because registering sets its value at once.
        uiSlider = GetComponent<UISlider>();
        GameManager.Instance.SetDrySpeedGaugeBar(this);
    }

    public void SetSliderValue(float _value)
    {
        uiSlider.sliderValue = _value;
    }

    public float GetSliderValue()
    {
        return uiSlider.sliderValue;
    }

    /// <summary>
    /// Empties the gauge for a new round.
    /// </summary>
    public void Reset()
    {
        uiSlider.sliderValue = 0.0f;
    }
}
