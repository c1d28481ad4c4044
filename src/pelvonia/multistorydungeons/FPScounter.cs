/*
 * Shows a smoothed frame rate in the Text component on this object, averaging per-frame rates and
 * refreshing every updateInterval seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace pelvonia.multistorydungeons {
  public class FPScounter : MonoBehaviour {
    private float timeleft;
    private int frameCount;
    public float updateInterval = 0.5F;
    private float accum = 0; // FPS accumulated over the interval
    Text fps;

    void Update () {
      timeleft -= Time.deltaTime;
      // Scaled by timeScale, so slow motion lowers the reading.
      accum += Time.timeScale/Time.deltaTime;
      ++frameCount;

      // timeleft starts at zero, so the first frame shows a single-frame reading.
      if (timeleft <= 0.0)
      {
        float fpsAvg = accum / frameCount;
        string format = System.String.Format("{0:F2} FPS",fpsAvg);
        fps.text = format;

        timeleft = updateInterval;
        accum = 0.0F;
        frameCount = 0;
      }
    }
    private void Start(){
        fps = GetComponent<Text>();
    }

  }
}
