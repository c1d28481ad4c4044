/*
 * Plays a footstep sound for a character by watching the animator floats "WalkCycle" and
 * "RunCycle" and firing one shared FMOD event instance when a cycle crosses zero. Start picks the
 * event path from the parent ClientObject and creates the instance only if that event exists. Each
 * frame, Update tracks animator state changes, a stop in movement speed and cycle edges, and calls
 * PlayFootstep. PlayFootstep sets the "gallop" and "surface" parameters and restarts the instance.
 * The surface comes from GetSurfaceType, which casts a ray downward and turns components or
 * terrain texture names into one of the names in Surf. OnDestroy releases the instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FMOD.Studio;
 
 
 
 
public class FootstepHandler : MonoBehaviour
{
    /// <summary>
    /// Taken from this GameObject in Start. Update reads it every frame.
    /// </summary>
    private Animator _animator; 
    /// <summary>
    /// ClientObject on the parent transform. It supplies the event path and the PHHHFPFIFMI flag,
    /// and its instance's speed and mount decide whether steps play.
    /// </summary>
    private ClientObject _clientObject;
    /// <summary>
    /// Edge state: a step fires when the current "cycle is positive" test differs from this value,
    /// and the value is then updated to match.
    /// </summary>
    private bool bClosed = true;
 
    /// <summary>
    /// Full-path state hashes, computed once in the static constructor.
    /// </summary>
    private static readonly int baseWalkLayer;
    private static readonly int runLayerBase;
    private static readonly int movementZ;
    /// <summary>
    /// A single instance reused for every step; each footstep restarts it rather than creating a
    /// new one.
    /// </summary>
    private EventInstance soundEvent;
    /// <summary>
    /// Becomes true only when the event lookup in Start succeeds. It guards starting and releasing
    /// the instance.
    /// </summary>
    private bool hasSound = false;
    private bool genderC;
    /// <summary>
    /// Name hash of the last seen layer 0 state. When it changes, bClosed is re-synced without
    /// playing a step.
    /// </summary>
    private int curLayer1;
    /// <summary>
    /// Latches once the speed scale drops to zero, so the stop step plays only once per stop.
    /// </summary>
    private bool jTurn = false;
    
    private static string[] ColorTest = new string[]
    {
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass",
        "Grass"
    };
 
    /// <summary>
    /// Order matters: the index is sent as the "surface" parameter, so Grass is 0, Stone is 3 and
    /// Ice is 7. A name not listed gives -1.
    /// </summary>
    private static string[] Surf = new string[]
    { 
        "Grass",
        "Dirt",
        "Sand",
        "Stone",
        "Wood",
        "Water",
        "Snow",
        "Ice"
    };
 
    /// <summary>
    /// The position is the value sent to FMOD, for example "none" is 0 and "plate" is 3.
    /// </summary>
    private static string[] Armory = new string[]
    {
        "none",
        "leather",
        "chain mail",
        "plate"
    };

 
    /// <summary>
    /// Maps terrain texture names to a name in Surf. The lookup is exact and case-sensitive, so
    /// "Grass_CountrySide_DIFF" and "Grass_Countryside_DIFF" are separate keys.
    /// </summary>
    private static readonly Dictionary<string,string> CTable;

    
    /// <summary>
    /// Runs once before first use. Dictionary.Add throws on a duplicate key, so each texture name
    /// must appear only once.
    /// </summary>
    static FootstepHandler()
    {
        baseWalkLayer = Animator.StringToHash("Base.walk");
        runLayerBase = Animator.StringToHash("Base.run");
        movementZ = Animator.StringToHash("Base.Movement");
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("EasternFrontierGrass_DIFF", "Grass");
        dictionary.Add("Dirt_DIFF", "Dirt");
        dictionary.Add("RockyBeachPath_DIFF", "Dirt");
        dictionary.Add("GrassDirt_DIFF", "Grass");
        dictionary.Add("SmallPebbles copy", "Dirt");
        dictionary.Add("BeachSand", "Sand");
        dictionary.Add("Grass_CountrySide_DIFF", "Grass");
        dictionary.Add("leafy", "Dirt");
        dictionary.Add("DesertRock_DIFF", "Dirt");
        dictionary.Add("SandWavy_DIFF", "Sand");
        dictionary.Add("SandSmooth_DIFF", "Sand");
        dictionary.Add("SandyGrass_DIFF", "Sand");
        dictionary.Add("SandyRockyGround_DIFF", "Dirt");
        dictionary.Add("DeadLeavesFloor_DIFF", "Grass");
        dictionary.Add("GrassForestFloor_DIFF", "Grass");
        dictionary.Add("LushForestGrass_DIFF", "Grass");
        dictionary.Add("Moss_DIFF", "Grass");
        dictionary.Add("Mud_DIFF", "Dirt");
        dictionary.Add("PineForestFloor_DIFF", "Dirt");
        dictionary.Add("Roots_DIFF", "Wood");
        dictionary.Add("DarkGreenGrass_DIFF", "Grass");
        dictionary.Add("DirtPebbles_DIFF", "Dirt");
        dictionary.Add("GrassRock_DIFF", "Stone");
        dictionary.Add("RedGrass_DIFF", "Grass");
        dictionary.Add("RockyCliff_DIFF", "Stone");
        dictionary.Add("Cobblestone_DIFF", "Stone");
        dictionary.Add("DIFF", "Dirt");
        dictionary.Add("Grass_Countryside_DIFF", "Grass");
        dictionary.Add("MossyRock_DIFF", "Stone");
        dictionary.Add("PebbleGround_DIFF", "Dirt");
        dictionary.Add("RockyGrass_DIFF", "Dirt");
        dictionary.Add("ConcretePath_Diffuse", "Stone");
        dictionary.Add("FrozenLake_Diffuse", "Ice");
        dictionary.Add("Pebbles_Diffuse", "Dirt");
        dictionary.Add("Snow_Diffuse", "Snow");
        dictionary.Add("SnowFootprints_Diffuse", "Snow");
        dictionary.Add("SnowMelt_Diffuse", "Snow");
        dictionary.Add("SnowSmallPebbles_Diffuse", "Snow");
        dictionary.Add("SnowWindswept_Diffuse", "Snow");
        dictionary.Add("Snow_diffuse_spec", "Snow");
        // Keys must match exactly: "Snow" gives Ice, while "Snow_Diffuse" and "Snow2" give Snow.
        dictionary.Add("Snow", "Ice");
        dictionary.Add("FallGrass2", "Dirt");
        dictionary.Add("DesertPlataeuRock", "Dirt");
        dictionary.Add("RuinGround4", "Dirt");
        dictionary.Add("RuinSandPath", "Sand");
        dictionary.Add("DesertSand", "Sand");
        dictionary.Add("AdvGreenGrass", "Grass");
        dictionary.Add("AdvGreenYellowGrass", "Grass");
        dictionary.Add("AdvRedGrass", "Grass");
        dictionary.Add("AdvYellowGrass", "Grass");
        dictionary.Add("Moss Dark Forest", "Grass");
        dictionary.Add("dark_forest_mud_1", "Dirt");
        dictionary.Add("GroundWeb", "Dirt");
        dictionary.Add("CobbleStoneDirt", "Stone");
        dictionary.Add("SmallPebbles", "Dirt");
        dictionary.Add("CobbleStoneDirt_2", "Dirt");
        dictionary.Add("CobbleStoneDirt_Brown", "Dirt");
        dictionary.Add("CobbleStoneDirt_Smoothed_A", "Dirt");
        dictionary.Add("grass_4_darker copy", "Grass");
        dictionary.Add("GraveGrassADV", "Grass");
        dictionary.Add("GravePathADV", "Dirt");
        dictionary.Add("GraveDirt", "Dirt");
        dictionary.Add("GravePath", "Dirt");
        dictionary.Add("GraveyardGrass", "Grass");
        dictionary.Add("BeachPath", "Dirt");
        dictionary.Add("DesertCrack", "Dirt");
        dictionary.Add("RuinGround1", "Dirt");
        dictionary.Add("RuinGround1ADV", "Dirt");
        dictionary.Add("RuinGround1Pebbles", "Dirt");
        dictionary.Add("RuinGround2", "Dirt");
        dictionary.Add("RuinGround2ADV", "Dirt");
        dictionary.Add("RuinGround3", "Dirt");
        dictionary.Add("RuinGround4ADV", "Dirt");
        dictionary.Add("RedSand", "Sand");
        dictionary.Add("BeechSand", "Sand");
        dictionary.Add("DesertSand2", "Sand");
        dictionary.Add("DesertSand3", "Sand");
        dictionary.Add("RuinSand", "Sand");
        dictionary.Add("RuinSandRedo", "Sand");
        dictionary.Add("UperHillGrass", "Grass");
        dictionary.Add("UperHillGrass02", "Grass");
        dictionary.Add("UperHillGrass03", "Grass");
        dictionary.Add("UperHillGrass04", "Grass");
        dictionary.Add("UperHillGrass05", "Grass");
        dictionary.Add("UpperHills03ADV", "Dirt");
        dictionary.Add("UpperHillsADV", "Dirt");
        dictionary.Add("UpperHillsDirt", "Dirt");
        dictionary.Add("UpperHillsMountain2", "Stone");
        dictionary.Add("AshColor", "Dirt");
        dictionary.Add("CobbleStoneDirt_Smoothed", "Dirt");
        dictionary.Add("CobbleStoneGrass", "Grass");
        dictionary.Add("CobbleStoneMossy", "Grass");
        dictionary.Add("Dar_Ground", "Dirt");
        dictionary.Add("Dark_Rock", "Stone");
        dictionary.Add("dirt_1_darker", "Dirt");
        dictionary.Add("dirt_lighter", "Dirt");
        dictionary.Add("dirt_texture", "Dirt");
        dictionary.Add("DirtCracks", "Dirt");
        dictionary.Add("DirtVariation copy", "Dirt");
        dictionary.Add("GrassDetailTexture", "Grass");
        dictionary.Add("GrassTuffsDirt", "Grass");
        dictionary.Add("GrassTufts", "Grass");
        dictionary.Add("GrassTuftsonGrass", "Grass");
        dictionary.Add("GrassTuftsYellow", "Grass");
        dictionary.Add("GrassVariation", "Grass");
        dictionary.Add("LakeDirt", "Dirt");
        dictionary.Add("leafpile_seamless", "Dirt");
        dictionary.Add("Mossy", "Dirt");
        dictionary.Add("mossy_rock", "Stone");
        dictionary.Add("Mud", "Dirt");
        dictionary.Add("Path_New", "Dirt");
        dictionary.Add("Path_New_Sand", "Dirt");
        dictionary.Add("RockMountainous", "Stone");
        dictionary.Add("Rocky9", "Stone");
        dictionary.Add("SmallPebblesGrass", "Grass");
        dictionary.Add("WetShore", "Water");
        dictionary.Add("CobbleStoneTwoTowers", "Stone");
        dictionary.Add("CobbleStoneTwoTowers2", "Stone");
        dictionary.Add("CobbleStoneTwoTowers3", "Stone");
        dictionary.Add("FallGrass3", "Dirt");
        dictionary.Add("FallGrass4", "Dirt");
        dictionary.Add("FallPath", "Dirt");
        dictionary.Add("FallPath 1", "Dirt");
        dictionary.Add("FallGrass1", "Dirt");
        dictionary.Add("FallPath2", "Dirt");
        dictionary.Add("FallPath03", "Dirt");
        dictionary.Add("FallPath04", "Dirt");
        dictionary.Add("4183277438_a2c6a94746_o", "Stone");
        dictionary.Add("bruechigesgestein_512", "Stone");
        dictionary.Add("rockydesert1", "Stone");
        dictionary.Add("Ashy 1", "Dirt");
        dictionary.Add("Ashy", "Dirt");
        dictionary.Add("LavaCracks", "Dirt");
        dictionary.Add("magerock", "Stone");
        dictionary.Add("Snow2", "Snow");
        dictionary.Add("snowPath", "Snow");
        CTable = dictionary;
    }
    
    /// <summary>
    /// Path precedence: a non-empty OptionalFMODFootstepPath wins; otherwise a non-empty
    /// FMODAudioPath gets "_footsteps" appended, so "X" becomes "X_footsteps"; otherwise the path
    /// stays null and no instance is made.
    /// </summary>
    void Start()
    {
        _clientObject = this.transform.parent.GetComponent<ClientObject>();
        _animator = this.GetComponent<Animator>();
        string soundEventPath = (string)null;
        FMOD.Studio.EventDescription eventDescription = new FMOD.Studio.EventDescription();
        // Without a ClientObject, hasSound stays false and every later step is silent.
        if ((bool)(UnityEngine.Object)this._clientObject)
        {
            if (this._clientObject.OptionalFMODFootstepPath != "")
            {
                soundEventPath = this._clientObject.OptionalFMODFootstepPath;
                // With a usable instance that is not InteractionBlocked,
                // "event:/character/footsteps" becomes "event:/character/footsteps_npc".
                MobileInstance c = !this._clientObject.PHHHFPFIFMI ? this._clientObject.DynamicInst as MobileInstance : (MobileInstance)null;
                // c is null when PHHHFPFIFMI is set or DynamicInst is not a MobileInstance, and
                // the suffix is then not added.
                if (soundEventPath.Equals("event:/character/footsteps") && (UnityEngine.Object)c != (UnityEngine.Object)null && !c.InteractionBlocked)
                    soundEventPath += "_npc";
            }
            else if (_clientObject.FMODAudioPath != "")
            {
                soundEventPath = _clientObject.FMODAudioPath + "_footsteps";
            }
            Debug.Log((object)soundEventPath);
            if (soundEventPath != null)
            {
                // Checking that the event description exists before CreateInstance leaves a
                // missing event silent, with hasSound false.
                if (FMODUnity.RuntimeManager.StudioSystem.getEvent(soundEventPath, out eventDescription) == FMOD.RESULT.OK)
                {
                    hasSound = true;
                    soundEvent = FMODUnity.RuntimeManager.CreateInstance(soundEventPath);
                }
            }
        }
    }
    
    private void Update()
    {
        // The layer 0 state hash is compared with curLayer1 to detect state changes.
        int currentAnimatorStateInfo = this._animator.GetCurrentAnimatorStateInfo(0).nameHash;
        MobileInstance mobileInstance = (UnityEngine.Object)this._clientObject != (UnityEngine.Object)null && !this._clientObject.PHHHFPFIFMI ? this._clientObject.DynamicInst as MobileInstance : (MobileInstance)null;
        // When the speed scale falls to zero or below, bClosed is re-synced and one "Walk" step
        // plays for the stop.
        if (!jTurn && (UnityEngine.Object)mobileInstance != (UnityEngine.Object)null && (double)mobileInstance.MoveSpeedScale2 <= 0.0)
        {
            this.jTurn = true;
            // The re-sync stores the inverse of "cycle is positive". Example: WalkCycle 0 and
            // RunCycle 0.5 set bClosed to false, so in the same Update flag1 (true) differs and a
            // "Run" step fires. When both cycles are non-zero, neither branch runs and bClosed is
            // kept.
            if ((double)this._animator.GetFloat("WalkCycle") == 0.0)
                this.bClosed = (double)this._animator.GetFloat("RunCycle") <= 0.0;
            else if ((double)this._animator.GetFloat("RunCycle") == 0.0)
                this.bClosed = (double)this._animator.GetFloat("WalkCycle") <= 0.0;
            this.PlayFootstep("Walk");
        }
        else if (this.curLayer1 != currentAnimatorStateInfo)
        {
            // The same re-sync as above, applied on an animator state change, so a new state
            // produces an immediate edge below.
            if ((double)this._animator.GetFloat("WalkCycle") == 0.0)
                this.bClosed = (double)this._animator.GetFloat("RunCycle") <= 0.0;
            else if ((double)this._animator.GetFloat("RunCycle") == 0.0)
                this.bClosed = (double)this._animator.GetFloat("WalkCycle") <= 0.0;
            // Records the state so the re-sync happens once per change.
            this.curLayer1 = currentAnimatorStateInfo;
        }
        // jTurn is cleared only once a non-null instance reports a positive speed scale.
        if (this.jTurn && (UnityEngine.Object)mobileInstance != (UnityEngine.Object)null && (double)mobileInstance.MoveSpeedScale2 > 0.0)
            this.jTurn = false;
        // Edge steps play only for a mobile instance that has no mount.
        if ((UnityEngine.Object)mobileInstance != (UnityEngine.Object)null && (UnityEngine.Object)mobileInstance.MountObj == (UnityEngine.Object)null)
        {
            // flag1 and flag2 are each cycle's "positive" test. bClosed is compared with whichever
            // branch applies: the first whenever WalkCycle is exactly 0, the second only when
            // WalkCycle is non-zero and RunCycle is 0.
            bool flag1 = (double)this._animator.GetFloat("RunCycle") > 0.0;
            bool flag2 = (double)this._animator.GetFloat("WalkCycle") > 0.0;
            if ((double)this._animator.GetFloat("WalkCycle") == 0.0 && this.bClosed != flag1)
            {
                // 0.100000001490116 is 0.1f widened to double. In this branch WalkCycle is 0, so
                // the check always passes.
                if ((double)this._animator.GetFloat("WalkCycle") <= 0.100000001490116)
                    this.PlayFootstep("Run");
                // bClosed is updated even when no sound plays, so each crossing is counted only
                // once.
                this.bClosed = flag1;
            }
            else if ((double)this._animator.GetFloat("RunCycle") == 0.0 && this.bClosed != flag2)
            {
                // Here WalkCycle is non-zero: a jump from 0 to 0.05 plays "Walk", but a jump from
                // 0 to 0.3 in one frame only updates bClosed.
                if ((double)this._animator.GetFloat("WalkCycle") <= 0.100000001490116)
                    this.PlayFootstep("Walk");
                this.bClosed = flag2;
            }
        }
    }
    
    /// <summary>
    /// Nothing plays while PHHHFPFIFMI is set. The surface raycast still runs when there is no
    /// sound.
    /// </summary>
    private void PlayFootstep(string RHKGODCIPDC)
    {
        if (!this._clientObject.PHHHFPFIFMI)
        {
            string str = this.GetSurfaceType();
            if (this.hasSound)
            {
                float num = 0.0f;
                // Only the exact string "Run" sets gallop to 1; any other value gives 0.
                if (RHKGODCIPDC == "Run")
                    num = 1f;
                this.soundEvent.setParameterByName("gallop", num, false);
                // Sends the surface name's index in Surf, for example "Sand" gives 2. A surface
                // type from a component that is not in Surf sends -1.
                this.soundEvent.setParameterByName("surface", (float)Array.IndexOf<string>(FootstepHandler.Surf, str), false);
                // The instance is re-attached to the parent transform and its Rigidbody before
                // each start, so the 3D position follows the character.
                FMODUnity.RuntimeManager.AttachInstanceToGameObject(this.soundEvent, this.gameObject.transform.parent.transform, this.gameObject.transform.parent.GetComponent<Rigidbody>());
                this.soundEvent.start();
            }
        }
    }
    
    private string GetSurfaceType()
    {
        // "Dirt" is the result when nothing is hit, when the hit object has no parent, or when no
        // surface source is found.
        string surfaceType = "Dirt";
        RaycastHit raycastHit;
        // The ray starts at height 255 above the character's x and z and points straight down, so
        // it finds the topmost static or dynamic surface below that height.
        PositionConverter.SurfaceHitKind hitKind = PositionConverter.GetSurfaceHit(new Ray(new Vector3(this.transform.position.x, 255f, this.transform.position.z), new Vector3(0.0f, -1f, 0.0f)), out raycastHit, PositionConverter.SurfaceFilter.StaticAndDynamic);
        if (hitKind == PositionConverter.SurfaceHitKind.Object)
        {
            // Lookup order: a StaticSurface on the hit transform, then a ClientObject above the
            // parent with a non-empty SurfaceType, then a StaticSurface among the parents.
            if ((bool)((UnityEngine.Object)raycastHit.transform.parent))
            {
                StaticSurface component1 = raycastHit.transform.GetComponent<StaticSurface>();
                if ((bool)((UnityEngine.Object)component1))
                    surfaceType = component1.SurfaceType;
                else if ((bool)((UnityEngine.Object)raycastHit.transform.parent.gameObject.GetComponentInParent<ClientObject>()) && raycastHit.transform.parent.gameObject.GetComponentInParent<ClientObject>().SurfaceType != "")
                    surfaceType = raycastHit.transform.parent.gameObject.GetComponentInParent<ClientObject>().SurfaceType;
                else if ((bool)((UnityEngine.Object)raycastHit.transform.GetComponentInParent<StaticSurface>()))
                    surfaceType = raycastHit.transform.GetComponentInParent<StaticSurface>().SurfaceType;
            }
        }
        else if (hitKind == PositionConverter.SurfaceHitKind.Terrain)
        {
            // The terrain texture is read at the character's position, not at the ray hit point.
            int splatWeight1 = 0;
            float splatTileSize;
            string TerrainName = null;
            // A NullReferenceException from the lookup is swallowed, which leaves TerrainName null
            // and the result "Dirt".
            try
            {
                PositionConverter.GetTerrainTextureAtLocation(this.transform.position, out splatWeight1, out splatTileSize, out TerrainName);
            }
            catch (NullReferenceException)
            {
            }
            if (TerrainName != null)
            {
                // A texture name missing from CTable keeps the default "Dirt".
                if (FootstepHandler.CTable.ContainsKey(TerrainName))
                    surfaceType = FootstepHandler.CTable[TerrainName];
            }
            else
                surfaceType = "Dirt";
        }
        return surfaceType;
    }
    
    /// <summary>
    /// The value is mapped to its index in Armory, for example "chain mail" gives 2, and set as the
    /// named FMOD parameter. A value not in Armory changes nothing.
    /// </summary>
    public void ChangeArmorParameter(string name, string value)
    {
        int num = Array.IndexOf<string>(Armory, value);
        if (num != -1)
        {
            soundEvent.setParameterByName(name, (float)num, false);
        }
    }
    
    void OnDestroy()
    {
        // Releases the instance only if Start created one.
        if (hasSound)
        {
            soundEvent.release();
        }
    }
    
}
