/*
 * Shows a two-column grid of square on-screen buttons, each of which blends the Animation
 * component on this GameObject into one named clip. Start looks up and stores that component once.
 * OnGUI redraws every button on each GUI event and reads the stored component when a button is
 * clicked.
 */
using UnityEngine;

public class Demo : MonoBehaviour
{
    /// <summary>
    /// Set once in Start and read by every button handler in OnGUI.
    /// </summary>
    Animation animationComponent;
    private void OnGUI()
    {
        // Integer division gives square buttons one eighth of the screen height, so eight fit in a
        // column; for example, a height of 1080 gives 135-pixel buttons at y = 0, 135, … 945.
        var buttonSize = Screen.height /8;
        // GUI.Button returns true only on the event in which the button is clicked; each click
        // then cross-fades over 0.1 seconds into the named clip.
        if(GUI.Button(new Rect(0, buttonSize * 0, buttonSize, buttonSize), "Idle"))
        {
            
            animationComponent.CrossFade("idle_ride", 0.1f);
        }
        if(GUI.Button(new Rect(0, buttonSize * 1, buttonSize, buttonSize), "Run"))
        {
            
            animationComponent.CrossFade("run_ride", 0.1f);
        }
        if(GUI.Button(new Rect(0, buttonSize * 2, buttonSize, buttonSize), "Rush"))
        {
            
            animationComponent.CrossFade("chong_ride", 0.1f);
        }
        if(GUI.Button(new Rect(0, buttonSize * 3, buttonSize, buttonSize), "Pose"))
        {
            
            animationComponent.CrossFade("login_ride", 0.1f);
        }
        if(GUI.Button(new Rect(0, buttonSize * 4, buttonSize, buttonSize), "Pose"))
        {
            
            animationComponent.CrossFade("30000001-player-skill1_ride", 0.1f);
        }
        if(GUI.Button(new Rect(0, buttonSize * 5, buttonSize, buttonSize), "Pose"))
        {
            
            animationComponent.CrossFade("player-skill3_ride", 0.1f);
        }
        if(GUI.Button(new Rect(0, buttonSize * 6, buttonSize, buttonSize), "Pose"))
        {
            
            animationComponent.CrossFade("player-skill4_ride", 0.1f);
        }
        if(GUI.Button(new Rect(0, buttonSize * 7, buttonSize, buttonSize), "Pose"))
        {
            
            animationComponent.CrossFade("jifei_ride", 0.1f);
        }
        // The second column starts at x = buttonSize and reuses the same row positions for six
        // buttons.
        if(GUI.Button(new Rect(buttonSize, buttonSize * 0, buttonSize, buttonSize), "Pose"))
        {
            
            animationComponent.CrossFade("30000002-login_ride", 0.1f);
        }
        if(GUI.Button(new Rect(buttonSize, buttonSize * 1, buttonSize, buttonSize), "Rush"))
        {
            
            animationComponent.CrossFade("30000002-player-skill1_ride", 0.1f);
        }
        if(GUI.Button(new Rect(buttonSize, buttonSize * 2, buttonSize, buttonSize), "Pose"))
        {
            
            animationComponent.CrossFade("30000002-player-skill2_ride", 0.1f);
        }
        if(GUI.Button(new Rect(buttonSize, buttonSize * 3, buttonSize, buttonSize), "Rush"))
        {
            
            animationComponent.CrossFade("30000002-player-skill3_ride", 0.1f);
        }
        if(GUI.Button(new Rect(buttonSize, buttonSize * 4, buttonSize, buttonSize), "Pose"))
        {
            
            animationComponent.CrossFade("30000005-player-skill1_ride", 0.1f);
        }
        if(GUI.Button(new Rect(buttonSize, buttonSize * 5, buttonSize, buttonSize), "Pose"))
        {
            
            animationComponent.CrossFade("30000005-player-skill4_ride", 0.1f);
        }
    }
    private void Start()
    {
        
        // Looks up the Animation component on this same GameObject.
        animationComponent = GetComponent<Animation>();
    }
}
