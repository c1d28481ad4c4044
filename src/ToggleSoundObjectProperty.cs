/*
 * Keeps an FMOD sound in step with a boolean property of the DynamicObject on the same GameObject.
 * Start reads the property once, NotifyObjectPropertyChanged handles later changes, and both route
 * to Toggle, which starts or stops one event instance held in a field; OnDestroy releases it.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
public class ToggleSoundObjectProperty : MonoBehaviour
{
	public string propertyName;
    public string soundName;
    
    private EventInstance eventInstance;
    
    DynamicObject myObject;

    void Start()
    {
        myObject = GetComponent<DynamicObject>();
        if (myObject)
        {
	        bool value = myObject.GetObjectProperty<bool>(propertyName);
	        Toggle(value);
        }
    }
    void NotifyObjectPropertyChanged(object[] parameters)
    {
	    // The property name at index 0 and its value at index 1; a value other than true reads as false.
	    var name = (string) parameters[0];
	    var value = parameters[1] is true;
	    if (name == propertyName)
	        Toggle(value);
    }
    void Toggle(bool value)
    {
	    
        if (value){
	        EventDescription eventDescription;
	        // Only events FMOD Studio resolves by this name get an attached instance; otherwise
	        // the DynamicObject plays the sound.
	        if (RuntimeManager.StudioSystem.getEvent(soundName,out eventDescription) == FMOD.RESULT.OK) {
		        // Releasing any earlier instance first keeps at most one instance owned here.
		        if (eventInstance.isValid()) {
			        eventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
			        RuntimeManager.DetachInstanceFromGameObject(eventInstance);
			        eventInstance.release();
		        }
				eventInstance = RuntimeManager.CreateInstance(soundName);
				// Attaching makes the event's 3D position follow this object.
				RuntimeManager.AttachInstanceToGameObject(eventInstance, gameObject.transform, gameObject.GetComponent<Rigidbody>());
				eventInstance.start();
	        }else
		        myObject.PlaySoundAtLoc(soundName, 0, "");
        }
        else if (eventInstance.isValid()) {
	        eventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
	        RuntimeManager.DetachInstanceFromGameObject(eventInstance);
	        eventInstance.release();
        }else {
			// Without a live instance, switching off destroys child AudioObject components mapped
			// to this sound name.
			foreach (var audioObject in transform.GetComponentsInChildren<AudioObject>()) {
				if (audioObject.AudioMapping.Name == soundName)
					Destroy(audioObject);
			}
        }
    }
    void OnDestroy()
    {
        
        if (eventInstance.isValid()) {
	        eventInstance.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
	        RuntimeManager.DetachInstanceFromGameObject(eventInstance);
	        eventInstance.release();
        }
    }
}
