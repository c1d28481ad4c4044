/*
 * Draws an immediate-mode control panel on every GUI pass; its buttons call the landing spot and
 * flock controllers, and its slider writes the bird count straight into the flock controller.
 */
using UnityEngine;

public class LandingButtons :
    MonoBehaviour
{
    public LandingSpotController _landingSpotController;
    public FlockController _flockController;

    public float hSliderValue = 250f;

    public void OnGUI()
    {
        // Header.
        GUI.Label(new Rect(20, 20, 125, 18),
            "Landing Spots: " + _landingSpotController.transform.childCount);

        // Rows sit 20 pixels apart, so each row's top is 20 plus 20 times its index.
        if (GUI.Button(
            new Rect(20, 20 + 20, 125, 18), "Scare All"))
            _landingSpotController.ScareAll();

        if (GUI.Button(
            new Rect(20, 40 + 20, 125, 18), "Land In Reach"))
            _landingSpotController.LandAll();

        if (GUI.Button(
            new Rect(20, 60 + 20, 125, 18), "Land Instant"))
            StartCoroutine(_landingSpotController.InstantLand(0.01f));

        if (GUI.Button(
            new Rect(20, 80 + 20, 125, 18), "Destroy"))
            _flockController.destroyBirds();

        GUI.Label(new Rect(20, 100 + 20, 125, 18),
            "Bird Amount: " + _flockController._childAmount);
        // The float slider value is truncated into the 0–250 range, so 37.8 becomes 37.
        _flockController._childAmount = (int)GUI.HorizontalSlider(
            new Rect(20, 120 + 20, 125, 18), _flockController._childAmount, 0, 250);
    }
}
