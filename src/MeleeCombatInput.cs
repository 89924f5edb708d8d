/*
 * Keeps the joystick sensitivity in PlayerPrefs under "sensitivity", with 0.5 on first run. The
 * interface's slider sets the value and its button toggles it between 0 and 1. Start switches
 * Invector input to the mobile device.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Invector;

public class MeleeCombatInput : MonoBehaviour
{
    public GameIntreface gameInterface;
    public Joystick joystick;

    private float sensitivity;
    
    private void Awake()
    {
        if(!PlayerPrefs.HasKey("sensitivity"))
        {
            PlayerPrefs.SetFloat("sensitivity", 0.5f);
            sensitivity = 0.5f;
        }else sensitivity = PlayerPrefs.GetFloat("sensitivity", 0.5f);

        if(gameInterface && joystick)
        {
            if(gameInterface.SensitivitySlider)
            {
                // The listener is added before the value is set, so a stored value that differs
                // from the slider's fires SetSensivityBySlider, which passes it to the joystick.
                gameInterface.SensitivitySlider.onValueChanged.AddListener(SetSensivityBySlider);
                gameInterface.SensitivitySlider.value = sensitivity;
            }

            if(gameInterface.SensitivityButton)
            {
                gameInterface.SensitivityButton.onClick.AddListener(SetSensivity);
            }
        }
    }

    private void SetSensivityBySlider(float value)
    {
        sensitivity = Mathf.Clamp01(value);

        PlayerPrefs.SetFloat("sensitivity", sensitivity);

        if(joystick)
        {
            joystick.sensitivity = sensitivity;
        }
    }

    private void SetSensivity()
    {
        // Any positive value turns it off and zero turns it fully on: 0.5 becomes 0, then 1. The
        // new value is saved only through the slider's listener.
        sensitivity = (sensitivity > 0) ? 0f : 1f;

        if(gameInterface.SensitivitySlider)
        {
            gameInterface.SensitivitySlider.value = sensitivity;
        }

        if(joystick)
        {
            joystick.sensitivity = sensitivity;
        }
    }

    private void Start()
    {
        vInput.instance.inputDevice = InputDevice.Mobile;
    }
}
