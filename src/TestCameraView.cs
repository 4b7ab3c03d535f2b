/*
 * Ties two sliders and two input fields to the camera's move and scale speeds. A slider holds
 * speed divided by its maximum (5 for moving, 12000 for scaling), and a typed value sets the speed
 * directly and moves the slider to match. Each edit updates the other control, so both always show
 * the same speed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TestCameraView : MonoBehaviour
{
    public Slider moveSpeedSlider;
    public Slider scaleSpeedSlider;
    public InputField moveSpeedText;
    public InputField scaleSpeedText;
    float moveSpeedMax = 5.0f;
    float scaleSpeedMax = 12000f;
    // Use this for initialization
    void Awake()
    {
        moveSpeedSlider.onValueChanged.AddListener(OnMoveSpeedChanged);
        scaleSpeedSlider.onValueChanged.AddListener(OnScaleSpeedChanged);
        moveSpeedText.onEndEdit.AddListener(OnMoveSpeedTextChanged);
        scaleSpeedText.onEndEdit.AddListener(OnScaleSpeedTextChanged);
    }

    void OnEnable()
    {
        // Assigning a slider value fires its listener, which rewrites the text, so the text lines
        // that follow set the exact stored speed afterwards.
        moveSpeedSlider.value = CameraController._instance.moveSpeed / moveSpeedMax;
        scaleSpeedSlider.value = CameraController._instance.farSpeed / scaleSpeedMax;
        moveSpeedText.text = CameraController._instance.moveSpeed.ToString();
        scaleSpeedText.text = CameraController._instance.farSpeed.ToString();
    }

    void OnMoveSpeedChanged(float value)
    {
        // Scales the slider value to a speed: 0.5 becomes 0.5 × 5 = 2.5.
        value *= moveSpeedMax;
        CameraController._instance.moveSpeed = value;
        moveSpeedText.text = value.ToString();
    }

    void OnMoveSpeedTextChanged(string value)
    {
        if (float.TryParse(value, out var res))
        {
            CameraController._instance.moveSpeed = res;
            // Assigning the slider fires OnMoveSpeedChanged, which recomputes the speed from the
            // slider and rewrites the text.
            moveSpeedSlider.value = res / moveSpeedMax;
        }
    }

    void OnScaleSpeedChanged(float value)
    {
        // Rounds to the nearest whole number: a slider at 0.3 gives 3600, and typed values come
        // back as integers through the slider callback.
        value *= scaleSpeedMax;
        CameraController._instance.farSpeed = Convert.ToInt32(value);
        scaleSpeedText.text = Convert.ToInt32(value).ToString();
    }

    void OnScaleSpeedTextChanged(string value)
    {
        if (float.TryParse(value, out var res))
        {
            CameraController._instance.farSpeed = res;
            scaleSpeedSlider.value = res / scaleSpeedMax;
        }
    }
}
