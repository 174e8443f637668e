/*
 * Drives a TankController from cross-platform input each frame: the two axes pass straight
 * through, bashniaTurnAng becomes an aim target, and the FireBtn button calls Shoot. While the
 * gun's patron is null, Miganie blinks that button's image.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;
using UnityEngine.Events;

public class TankUserController : MonoBehaviour
{
    private TankController tc;
    private float bashniaTurnAng = 0;
    GunController gun;
    Image indicator;

    // Use this for initialization
    void Start()
    {
    }
    private void OnEnable()
    {
        tc = GetComponent<TankController>();
        GameObject.Find("FireBtn").GetComponent<Button>().onClick.AddListener(() => Shoot());
        indicator = GameObject.Find("FireBtn").GetComponent<Image>();
        gun = tc.GetComponentInChildren<GunController>();
    }
    private void OnDisable()
    {
        // Removes every listener on FireBtn, not only the one added in OnEnable, and restores the
        // image so it is not left hidden mid-blink.
        GameObject.Find("FireBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        CancelInvoke("Miganie");
        indicator.enabled = true;
    }

    void Update()
    {
        if (!tc.enabled)
            return;
        tc.SetAxisH(CrossPlatformInputManager.GetAxis("Horizontal"));
        tc.SetAxisV(CrossPlatformInputManager.GetAxis("Vertical"));
        // Grows by volue times 10 per second; it is never wrapped to 0–360.
        bashniaTurnAng += ButtonTurnBashnia.volue * Time.deltaTime * 10;
        if (gun.patron == null)
        {
            // Without this check a new repeating call would start every frame; Miganie toggles the
            // image each 0.2 s.
            if (!IsInvoking("Miganie"))
            {
                InvokeRepeating("Miganie", 0, 0.2f);
            }
        }
        else {
            CancelInvoke("Miganie");
            indicator.enabled = true;
        }

        // Rotating forward about world up by the angle and scaling by 10000 gives a far point in
        // that direction.
        tc.SetTarget(Quaternion.AngleAxis(bashniaTurnAng, Vector3.up)*transform.forward*10000);
    }
    void Miganie() {
        indicator.enabled = !indicator.enabled;
    }
    private void Shoot()
    {
        tc.Shoot();
    }
    
}
