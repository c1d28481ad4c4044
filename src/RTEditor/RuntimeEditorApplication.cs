using UnityEngine;

namespace RTEditor
{
    [System.Serializable]
    public class RuntimeEditorApplication : MonoSingletonBase<RuntimeEditorApplication>
    {

        [SerializeField]
        private RuntimeEditorApplicationStartupSettings _editorApplicationStartupSettings = new RuntimeEditorApplicationStartupSettings();		///<summary>Specifies what behaviour should be started by the editor at its startup.</summary>


        public RuntimeEditorApplicationStartupSettings StartupSettings
        {
            get
            {
                return _editorApplicationStartupSettings;
            }
        }
        ///<summary>Gets the startup settings of the editor</summary>



        private void Awake()
        {
            // Keeps this object alive across scene loads, so one instance serves every scene and
            // the startup work below reruns on each load.
            DontDestroyOnLoad(gameObject);
        }

        private void Start()
        {
            OnStartup();
        }

        /// <summary>
        /// Start runs only once, for the first scene. Later scene loads reach OnStartup through
        /// this callback instead.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            OnStartup();
        }

        /// <summary>
        /// The two tasks are independent. Each runs only when its own startup setting is enabled,
        /// and with both disabled nothing happens.
        /// </summary>
        private void OnStartup()
        {
            //Manage the vertex snapping info processing task
            if(_editorApplicationStartupSettings.AcquireVertexSnappingInfoOnStartup)
                ServiceAccessor<MeshMappingService>.Instance.CreateMappingsForAllSceneMeshObjects();


            //Manage the object-collider attachment task
            if(_editorApplicationStartupSettings.AttachObjectCollidersToAllSceneObjectsAtStartup)
                ServiceAccessor<ColliderAttachmentService>.Instance.AttachCollidersToAllSceneObjects(_editorApplicationStartupSettings.ObjectColliderAttachmentSettings);
        }
    }
}
