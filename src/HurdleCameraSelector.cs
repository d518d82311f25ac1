/*
 * A debug button steps the camera through four fixed position and rotation presets and applies the
 * chosen one. The index is static, so the choice carries over to new instances and is applied
 * again on Start.
 */
using UnityEngine;

public class HurdleCameraSelector : MonoBehaviourObject
{
    static int s_preset = 0;

    private Vector3[] presetPosition = {
        new Vector3(13.0f, 10.9f, -15.0f),
        new Vector3(36.0f, 16.1f, -12.7f),
        new Vector3(-1.4f, 2.0f, -4.2f),
        new Vector3(-5.0f, 7.3f, -9.7f)
    };

    private Vector3[] presetRotation = {
        new Vector3(12.3f, 329.6f, 4.4f),
        new Vector3(12.0f, 301.5f, 4.4f),
        new Vector3(4.9f, 7.0f, 4.4f),
        new Vector3(13.1f, 18.5f, 4.4f)
    };
    
    void Start()
    {
        UpdateCamera();
    }

    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 100), s_preset.ToString()))
        {
            NextPreset();
        }
    }

    void NextPreset()
    {
        s_preset++;
        // After the last preset, index 3, it wraps back to 0.
        if (s_preset >= presetPosition.Length)
        {
            s_preset = 0;
        }

        UpdateCamera();
    }

    void UpdateCamera()
    {
        _position = presetPosition[s_preset];
        _rotation = Quaternion.Euler(presetRotation[s_preset]);
    }
}
