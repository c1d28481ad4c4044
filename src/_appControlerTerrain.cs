/*
 * Draws an on-screen panel that switches light shadows, the camera rendering path and ambient
 * color, cycles the terrain shading model through a LOD manager found by object name, and offers
 * self-shadow, snow and light-direction controls. OnGUI keeps trying to find the manager and draws
 * nothing until it exists. Update handles the P key, which hides the panel, and the comma and
 * period keys, which move this object's height. Light, camera and ambient settings are reapplied
 * on every GUI pass while the panel is shown, but shading changes go through RefreshLODlevel only
 * when a control changes.
 */
using UnityEngine;

public class _appControlerTerrain : MonoBehaviour
{

	/// <summary>
	/// True means the light gets LightShadows.None; false gives it soft shadows.
	/// </summary>
	public bool shadows = false;
	public bool forward_path = true; // if false deferred rendering path is used
    public bool terrain_self_shadow = false;
    public bool terrain_smooth_shadows = true;
    public float light_dir = 285.0f;
    public float preset_param_interp;
    private bool panel_on;
    RTP_LODmanager mat_manager;

    /// <summary>
    /// Leaves mat_manager unset if no object named "_RTP_LODmanager" exists, so OnGUI tries again
    /// on its next pass.
    /// </summary>
    void GetLODManager()
    {
        GameObject go = GameObject.Find("_RTP_LODmanager");
        if(!go) return;
        mat_manager = go.GetComponent(typeof(RTP_LODmanager)) as RTP_LODmanager;
    }

	void Awake()
	{
		GetLODManager();
		panel_on = true;
	}

	void OnGUI()
	{
		// Until the manager is found, the whole panel, including the FPS label, is skipped for
		// that pass.
		if(!mat_manager)
		{
			GetLODManager();
			return;
		}

		GUILayout.Space(10);

		GUILayout.BeginVertical("box");
        GUILayout.Label(FPSmeter.fps.ToString());


		if(panel_on)
		{
			shadows = GUILayout.Toggle(shadows, "disable Unity's shadows");
			// the_light is declared here because the light-direction slider further down also
			// rotates it.
			Light the_light = GameObject.Find("Directional light").GetComponent<Light>();
			the_light.shadows = shadows ? LightShadows.None : LightShadows.Soft;


			forward_path = GUILayout.Toggle(forward_path, "forward rendering");
			Camera the_camera = GameObject.Find("Main Camera").GetComponent<Camera>();
			the_camera.renderingPath = forward_path ? RenderingPath.Forward : RenderingPath.DeferredShading;
			// Forward rendering gets a much darker ambient color than deferred.
			if(forward_path)
			 RenderSettings.ambientLight = new Color32(25,25,25,0);
			else
			 RenderSettings.ambientLight = new Color32(93,103,122,0);
	
			ShadingModel RTP_LODlevel_old = mat_manager.RTP_LODlevel;
			ShadingModel RTP_LODlevel_new = RTP_LODlevel_old;
            // The button names the current model, and a click moves to the next one in the cycle
            // POM, PM, SIMPLE, POM. For example, clicking "PM shading" selects SIMPLE.
            switch (RTP_LODlevel_old)
            {
                case ShadingModel.POM: if (GUILayout.Button("POM shading")) RTP_LODlevel_new = ShadingModel.PM; break;
                case ShadingModel.PM: if (GUILayout.Button("PM shading")) RTP_LODlevel_new = ShadingModel.SIMPLE; break;
                case ShadingModel.SIMPLE: if (GUILayout.Button("SIMPLE shading")) RTP_LODlevel_new = ShadingModel.POM;  break;
            }

			// Runs only after a click. The terrain's global settings are refreshed first, and then
			// the manager is given the new level and rebuilt.
			switch(RTP_LODlevel_new)
			{
				case ShadingModel.POM:
					if(RTP_LODlevel_new!=RTP_LODlevel_old)
                    {
                        ((GameObject.Find("Terrain").GetComponent(typeof(Terrain)) as Terrain).GetComponent(typeof(ReliefTerrain)) as ReliefTerrain).globalSettingsHolder.Refresh();
						mat_manager.RTP_LODlevel = ShadingModel.POM;
						mat_manager.RefreshLODlevel();
					}
					break;
				case ShadingModel.PM:
					if(RTP_LODlevel_new!=RTP_LODlevel_old)
                    {
                        ((GameObject.Find("Terrain").GetComponent(typeof(Terrain)) as Terrain).GetComponent(typeof(ReliefTerrain)) as ReliefTerrain).globalSettingsHolder.Refresh();
						mat_manager.RTP_LODlevel = ShadingModel.PM;
						mat_manager.RefreshLODlevel();
					}
					break;
				case ShadingModel.SIMPLE:
					if(RTP_LODlevel_new!=RTP_LODlevel_old)
                    {
                        ((GameObject.Find("Terrain").GetComponent(typeof(Terrain)) as Terrain).GetComponent(typeof(ReliefTerrain)) as ReliefTerrain).globalSettingsHolder.Refresh();
						mat_manager.RTP_LODlevel = ShadingModel.SIMPLE;
						mat_manager.RefreshLODlevel();
					}
					break;
			}



//shadows casting and soft-shadowin
            RTP_LODlevel_old = RTP_LODlevel_new;
			// Self-shadow options appear only when the POM model is selected, the new one if it
			// was just changed.
			if(RTP_LODlevel_old == ShadingModel.POM)
			{
				// Re-read from the manager on every pass so the toggle always matches the
				// manager's current state.
				terrain_self_shadow = mat_manager.RTP_SHADOWS;
				bool shd_new = GUILayout.Toggle(terrain_self_shadow, "self shadowing");
				if(shd_new != terrain_self_shadow)
				{
					mat_manager.RTP_SHADOWS = shd_new;
					mat_manager.RefreshLODlevel();
				}
				terrain_self_shadow = shd_new;

				// The smooth-shadows toggle is shown only while self shadowing is on.
				if(terrain_self_shadow)
				{
					terrain_smooth_shadows = mat_manager.RTP_SOFT_SHADOWS;
					bool soft_shadows_new = GUILayout.Toggle(terrain_smooth_shadows, "smooth shadows");
					if(soft_shadows_new != terrain_smooth_shadows)
					{
						mat_manager.RTP_SOFT_SHADOWS = soft_shadows_new;
						mat_manager.RefreshLODlevel();
					}
				 terrain_smooth_shadows = soft_shadows_new;
				}
			}

            if (mat_manager.RTP_SNOW_FIRST)
            {
                ReliefTerrain rd = (GameObject.Find("Terrain").GetComponent(typeof(Terrain)) as Terrain).GetComponent(typeof(ReliefTerrain)) as ReliefTerrain;
                GUILayout.BeginHorizontal();
                GUILayout.Label("Snow", GUILayout.MaxWidth(40));
                // Slider range is 0 to 1, and the settings holder is refreshed only when the value
                // actually moves.
                float rd_parallax = GUILayout.HorizontalSlider(rd.globalSettingsHolder._snow_strength, 0.0f, 1.0f);
                if (rd_parallax != rd.globalSettingsHolder._snow_strength)
                {
                    rd.globalSettingsHolder._snow_strength = rd_parallax;
                    rd.globalSettingsHolder.Refresh();
                }
                GUILayout.EndHorizontal();
            }

            GUILayout.Label("Light", GUILayout.MaxWidth(40));
           light_dir = GUILayout.HorizontalSlider(light_dir, 0.0f, 360.0f);
		   // Pitch stays fixed at 40 degrees, and the slider sets only the yaw, from 0 to 360.
		   the_light.transform.rotation = Quaternion.Euler(40.0f, light_dir, 0.0f);
			GUILayout.Label("  F (hold) - freeze camera");
			GUILayout.Label("  ,/. - change cam position");

		}

		GUILayout.Label("  P - toggle panel");
		GUILayout.EndVertical();

	}


	void Update()
	{
		if(Input.GetKeyDown(KeyCode.P)) panel_on = !panel_on;

		// Each held frame moves the object 0.5 units, capped at 50 going up and 0.9 going down.
		// The step is not scaled by frame time.
		if(Input.GetKey(KeyCode.Period)) transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Min(transform.localPosition.y+0.5f,50), transform.localPosition.z);
		if(Input.GetKey(KeyCode.Comma)) transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Max(transform.localPosition.y-0.5f,0.9f), transform.localPosition.z);
	}

}
