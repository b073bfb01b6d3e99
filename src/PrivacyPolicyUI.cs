/*
 * Shows the privacy consent panel on Awake only while GDPR consent is not yet recorded in
 * AdsManagerV2, and hides it once the player accepts.
 */
using UnityEngine;

public class PrivacyPolicyUI : MonoBehaviour
{
    public GameObject ui;

    private void Awake()
    {
        ui.gameObject.SetActive(!AdsManagerV2.GDPRAccepted);
    }

    public void OnGDPRAccepted()
    {
        AdsManagerV2.GDPRAccepted = true;
        ui.gameObject.SetActive(false);
    }
}
