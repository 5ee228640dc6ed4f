/*
 * Exposes this scene's normalMode settings through a static reference that is set in Awake and
 * cleared when the component is disabled.
 */
using UnityEngine;
using pkflightdll;

public class levelSettings : MonoBehaviour {

    public static levelSettings levelSettingsHelper;

    public normalModeSettings normalMode;

    // Use this for initialization
    void Awake() {
        levelSettingsHelper = this;
    }

    void OnDisable() {
        levelSettingsHelper = null;
    }
}
