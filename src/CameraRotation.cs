/*
 * Turns the object about its vertical axis toward a target yaw. AddInput adds clamped input to the
 * target and flags the next Update, which eases the transform toward it the shorter way round;
 * frames without that flag reset the target to the current yaw.
 */
using UnityEngine;
using System;

public class CameraRotation : MonoBehaviour 
{ 
	public float RotSpeed = 5f;
	public float RotMaxAcceleration = 5f;

    const float IdleSeconds = 0.5f;

    Transform 	t; 
    /// <summary>
    /// Set by AddInput and cleared by the next Update, so easing runs only on frames that follow
    /// input.
    /// </summary>
    bool 		isRot;
    
    float 		renderY 	= 315f;
    DateTime 	lastChange 	= DateTime.Now;
    
    public bool IsIdle 
    {
    	get { return ( DateTime.Now - lastChange ).TotalSeconds > IdleSeconds; }
    }
    
	// Grados por unidad de tiempo
	public void AddInput( float input )
	{
		// Clampear para evitar que de vueltas muy rapido
		if ( input != 0 )
		{
			float maxAccel=RotMaxAcceleration;
			renderY 	+= Mathf.Clamp( input, -1*maxAccel, maxAccel);
			renderY 	%= 360f;
			if ( renderY < 0f ) renderY += 360f;
			isRot 		= true;
			lastChange 	= DateTime.Now;
		}
	}
    
	// Actualizar la rotación visual del heroe
	void Update()
	{
        if ( t == null )
            { t = transform; }
        if ( t != null )
        {
            float angle = t.localEulerAngles.y;
	        if ( ! isRot )
	        {
	            renderY 	= angle; 
	            return;
	        }
	        isRot 	= false;
	        float dif	= renderY - angle;
	        float newAngle = renderY;
	        // Takes the shorter way round: a target of 10 with a yaw of 350 gives dif -340, so the
	        // target becomes 370 and the turn is +20.
	        if ( Mathf.Abs(dif) > 180 )
	        {
		        if ( dif > 0 ) newAngle = renderY-360;
		        else newAngle = renderY+360;
	        }
		        
		    float dist=Mathf.Abs(newAngle-angle);
		    // The step is a fraction of the remaining distance, so turning slows as the yaw nears
		    // the target.
		    float rot=Mathf.Min(Time.deltaTime, 2f) * dist * RotSpeed;
	        if (angle+0.001 < newAngle)
	        {
	            t.Rotate( 0, rot, 0);
	        }
	        else if (angle-0.001 > newAngle)
	        {
	            t.Rotate( 0, -rot, 0);
	        }
	    }
	}
	
	public void SetRotation( float angle )
	{
        renderY		= angle % 360f;
        if ( renderY < 0 )
        	renderY += 360;
        
        // t is only cached in Update, so before the first Update this changes renderY alone.
        if ( t != null )
	        t.rotation = Quaternion.AngleAxis( angle, Vector3.up );
	}
	
}
