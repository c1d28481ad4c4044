/*
 * Builds a separate preview copy of a creature's model and its equipped items, rendered by its own
 * character camera, and lets clicks on that render pick an item. Initialize loads the creature's
 * client object, moves its "Model" child under this object, keeps that model's Animator, finds the
 * character and picker cameras, then calls AddEquippedObject for each qualifying item.
 * AddEquippedObject and RemoveEquippedObject create or destroy children named "Equipment" plus the
 * item's DMCIODGEHCN, and keep each item's EquipmentWindowMeshTrans list in step, while Shutdown
 * clears this scene's entries from those lists. Initialize must run before the members that use
 * the animator, cameras or creature. Update plays a "Salute" animation at random intervals.
 */
using UnityEngine;

public class EquipmentScene : MonoBehaviour {

    Camera characterCamera;
    MouseObjectPicker objectPicker;
    Animator mecAnimator;
    float fidgetTimer;
    MobileInstance mobile;
    int clientId;
    bool isPlayer;

    public int ClientId
    {
        get { return clientId; }
    }

    public void RemoveEquippedObject(EquipmentObject btl)
    {
        // The same filter as AddEquippedObject: only players' items, or items in body-part slots,
        // ever get a model here.
        if (isPlayer || btl.EquipmentSlot.Contains("BodyPart"))
        {
            // Removes only transforms whose nearest EquipmentScene parent is this one, so copies
            // of the item shown in other preview scenes stay listed.
            if (btl != null)
                btl.EquipmentWindowMeshTrans.RemoveAll(delegate (Transform t)
                {
                    return (t.GetComponentInParent<EquipmentScene>() == this) ? true : false;
                });

            // Looks under this object first, then under the model root, which is where
            // AddEquippedObject parents new equipment.
            Transform child = transform.Find("Equipment" + btl.DMCIODGEHCN);
            if (child == null)
            {
                child = mecAnimator.transform.Find("Equipment" + btl.DMCIODGEHCN);
            }
            EquipmentController controller = mecAnimator.GetComponent<EquipmentController>();
            if (child != null)
            {
                // The controller is told before the object is destroyed, while the child still
                // exists.
                if (controller != null)
                    controller.OnUnequip(child.gameObject);
                GameObject.Destroy(child.gameObject);
            }
        }
    }
    public void PlayMecAnim(string animName)
    {
        mecAnimator.Play(animName);
    }
    public void SetCameraActive(bool val)
    {
        characterCamera.gameObject.SetActive(val);
    }
    public void Rotate(float angle)
    {
        // Turns the model about its vertical axis and keeps X and Z. For example, Y at 180 with
        // angle 30 gives 150.
        mecAnimator.transform.eulerAngles = new Vector3(mecAnimator.transform.eulerAngles.x, mecAnimator.transform.eulerAngles.y - angle, mecAnimator.transform.eulerAngles.z);
    }
    public Animator SceneAnimator
    {
        get { return mecAnimator; }
    }
    /// <summary>
    /// Write-only. True freezes animation with speed 0, and false always sets speed 1, whatever the
    /// speed was before.
    /// </summary>
    public bool AnimatorPaused
    {
    
        set
        {
            if (value)
                mecAnimator.speed = 0;
            else
                mecAnimator.speed = 1;
        }
    }
    public UnityEngine.RenderTexture CameraRenderTexture
    {
        set { characterCamera.targetTexture = value; }
    }
    /// <summary>
    /// Size given to the picker texture, and also the bounds that DoCharacterPick checks.
    /// </summary>
    public UnityEngine.Vector2 EquipmentTextureSize = new UnityEngine.Vector2(150, 200);
   
    public void Initialize(MobileInstance creature, bool bCharacterScreenshot = false, bool bPlayer = true, bool bIsPreview = false)
    {

        mobile = creature;
        isPlayer = bPlayer;

        
        // If no client object loads, nothing below runs and the animator and cameras stay unset.
        GameObject try_character = ClientObjectManager.Instance.LoadClientObject(creature.ClientObjectProxy.ClientId, creature.ClientObjectProxy.CustomObjectLibrary);
        if (try_character != null)
        {

            GameObject temp = GameObject.Instantiate(try_character, Vector3.zero, default(Quaternion)) as GameObject;
            Transform model = temp.transform.Find("Model");
            if (model != null)
            {

                // Puts the model's renderers on this object's layer before the model is moved
                // under it.
                PositionConverter.SetRendererLayerRecursively(model.gameObject, this.gameObject.layer);

                Vector3 initialPostion = model.localPosition;
                model.parent = this.transform;
                // Moves the model 0.05 down and 0.54 forward of its original local position, then
                // faces it at 180 degrees.
                model.localPosition = new Vector3(initialPostion.x, initialPostion.y - 0.05f, initialPostion.z + 0.54f);
                model.eulerAngles = new Vector3(0, 180f, 0);
                model.localScale = Vector3.one;

                Animator animator = model.GetComponent<Animator>();
                if (animator != null)
                {
                    // AlwaysAnimate keeps the animator updating even when no camera sees the
                    // model.
                    animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                }

                // The instantiated wrapper is destroyed only after Model has been reparented, so
                // the model itself survives.
                GameObject.Destroy(temp);

                mecAnimator = model.GetComponent<Animator>();

                if (bIsPreview)
                {
                    mecAnimator.SetBool("Combat", true);
                    mecAnimator.SetFloat("CombatFloat", 1);
                }

                characterCamera = transform.Find("CameraTarget/CharacterCamera").GetComponent<Camera>();
                objectPicker = transform.Find("CameraTarget/PickerCamera").GetComponent<MouseObjectPicker>();
                // The size must be set before CreatePickerTexture builds the texture.
                objectPicker.PickerTextureSize = EquipmentTextureSize;
                objectPicker.CreatePickerTexture();

                // Set before the equipment loop, because AddEquippedObject reads ClientId to
                // choose each item's prefab.
                clientId = creature.ClientObjectProxy.ClientId;
                objectPicker.AddPickableGameObject(creature);

                // ADD ALL EQUIPMENT
                foreach (EquipmentObject eq in creature.EquippedItems)
                {
                    if (isPlayer || eq.EquipmentSlot.Contains("BodyPart"))
                    {
                        // Mounts and backpacks get no model, here or in AddEquippedObject.
                        if (eq.EquipmentSlot != "Mount" && eq.EquipmentSlot != "Backpack")
                        {
                            if (eq == null)
                            {
                                UnityEngine.Debug.Log("ERROR: Equipment on mobile has been destroyed!");
                            }
                            else
                            {
                                //Add equipment to creature object
                                AddEquippedObject(eq);
                            }

                            // CHANGE WEAPON ANIM
                            if (eq.WeaponGrip != EquipmentObject.WeaponGripType.Invalid)
                            {
                                // Each qualifying item with a valid grip overwrites WeaponGrip, so
                                // the last one in the list decides the grip animation.
                                animator.SetFloat("WeaponGrip", (int)eq.WeaponGrip);
                            }
                        }
                    }
                }

                // SCREENSHOT SETUP
                if (bCharacterScreenshot)
                {
                    // For these two client ids the screenshot uses a narrow field of view of 5 on
                    // both cameras and a fixed model position.
                    if (creature.ClientObjectProxy.ClientId == 1 || creature.ClientObjectProxy.ClientId == 208)
                    {
                        characterCamera.fieldOfView = 5;
                        objectPicker.GetComponent<Camera>().fieldOfView = 5;
                        model.localPosition = new Vector3(0.0f, -0.89f, 0.54f);
                    }
                }
            }
        }
    }
    
    
    public void AddEquippedObject(EquipmentObject btl)
    {
        if (isPlayer || btl.EquipmentSlot.Contains("BodyPart"))
        {
            if (btl.EquipmentSlot != "Mount" && btl.EquipmentSlot != "Backpack")
            {
                // Nothing is created unless the item has a prefab for this client id and the model
                // has an EquipmentController.
                GameObject EquipmentObject = btl.GetPrefabForClientId(ClientId);
                DynamicObject dynObj = btl.GetComponent<DynamicObject>();
                EquipmentController controller = mecAnimator.GetComponent<EquipmentController>();
                if (EquipmentObject != null && controller != null)
                {
                    GameObject newEquipment = GameObject.Instantiate<GameObject>(EquipmentObject);

                    // When the controller refuses the item for this slot, the fresh instance is
                    // destroyed.
                    if (controller.CanShowEquipment(newEquipment, btl.EquipmentSlot))
                    {
                        // SETUP PARENT/POSITIONS
                        newEquipment.name = "Equipment" + btl.DMCIODGEHCN;
                        PositionConverter.SetRendererLayerRecursively(newEquipment, this.gameObject.layer);
                        newEquipment.transform.parent = mecAnimator.transform;
                        controller.OnEquip(newEquipment);
                        // Shader replacement runs only for items whose client object comes from a
                        // custom library.
                        if (dynObj && !string.IsNullOrEmpty(dynObj.ClientObjectProxy.CustomObjectLibrary))
                        {
                            ClientObjectManager.AssetBundleShaderReplacement(newEquipment);
                        }
                        // The local position and rotation are reset after parenting, so the
                        // equipment sits at the model root's origin.
                        newEquipment.transform.localPosition = new Vector3(0, 0, 0);
                        newEquipment.transform.localEulerAngles = new Vector3(0, 0, 0);

                        if (dynObj)
                        {
                            if (dynObj.HasObjectProperty("Variation"))
                            {
                                // DontRequireReceiver lets a prefab without a
                                // NotifyObjectPropertyChanged handler be skipped. The argument is
                                // a name and value pair.
                                newEquipment.SendMessage("NotifyObjectPropertyChanged", new object[] { "Variation", dynObj.GetObjectProperty<string>("Variation") }, SendMessageOptions.DontRequireReceiver);
                            }
                            if (dynObj.HasObjectProperty("EmissionColor"))
                            {
                                newEquipment.SendMessage("NotifyObjectPropertyChanged", new object[] { "EmissionColor", dynObj.GetObjectProperty<string>("EmissionColor") }, SendMessageOptions.DontRequireReceiver);
                            }
                        }

                        // ADD TO LIST & REGISTER FOR PICKING
                        btl.EquipmentWindowMeshTrans.Add(newEquipment.transform);
                        // The item's DynamicObject becomes pickable, so DoCharacterPick can return
                        // it.
                        objectPicker.AddPickableGameObject(dynObj);
                    }
                    else
                    {
                        GameObject.Destroy(newEquipment);
                    }
                }
            }
        }
    }

    // DYNAMIC OBJECT PICKER

    public DynamicObject DoCharacterPick(UnityEngine.Vector3 HeatValue)
    {
        // Accepts x in (0, width] and y in (0, height]. With the default 150 by 200, (150, 200) is
        // picked, but (0, 10) returns null.
        if (HeatValue.x > 0 && HeatValue.x <= EquipmentTextureSize.x && HeatValue.y > 0 && HeatValue.y <= EquipmentTextureSize.y)
        {
            return objectPicker.DoMousePick(HeatValue);
        }
        return null;
    }

    // ANIMATIONS
    private float minTimeBetweenIdles = 5.0f;
    private float maxTimeBetweenIdles = 15.0f;

    public void Start () {
    }

    public void Shutdown()
    {
        // Clears only list entries that belong to this scene. The equipment objects themselves are
        // not destroyed here.
        foreach (EquipmentObject equip in mobile.EquippedItems)
        {
            equip.EquipmentWindowMeshTrans.RemoveAll(delegate (Transform t)
            {
                return (t.GetComponentInParent<EquipmentScene>() == this) ? true : false;
            });
        }
    }

    public void CheckFidget()
    {
        if (mecAnimator == null)
        {
            return;
        }

        // fidgetTimer starts at zero, so the first frame after Initialize plays Salute at once.
        // After that, each wait is a random 5 to 15 seconds.
        fidgetTimer -= Time.deltaTime;

        if (fidgetTimer <= 0.0f)
        {
            PlayMecAnim("Salute");
            fidgetTimer = Random.Range(minTimeBetweenIdles, maxTimeBetweenIdles);
        }
    }
    
    public void Update()
    {
        // CheckFidget returns early until Initialize has set the animator.
        CheckFidget();
    }
}
