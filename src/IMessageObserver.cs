/*
 * Declares the shared vocabulary for several subsystems: rendering and shading options, vegetation
 * masks and rules, terrain sampling, file transfer over FTP and SFTP, and a checksum-and-patch
 * pipeline. The file holds only enums, flag sets, plain structs, delegates and interfaces, so it
 * carries no logic and no shared state. Other code implements these interfaces and passes these
 * values around, and any behaviour lives there. Several enums give explicit numeric values, so
 * their underlying integers matter wherever they are cast, stored or combined.
 */
using System;

public interface IMessageResponder
{
    void RespondToMessage(SnapModeSource message);
}
public enum ColorChannel
{
    Red,
    Green,
    Blue,
    Alpha
}
public enum ShadingMode
{
    /// <summary>
    /// These members are 10, 20 and 30 rather than 0 to 2. A default or zero-initialised
    /// ShadingMode therefore holds 0, which matches no named member.
    /// </summary>
    FlatShading = 10,
    NormalMapping = 20,
    ReliefMapping = 30
}
public enum EntryKind
{
    File,
    Directory,
    Link
}
public enum ApplyScope
{
    IndividualObjects,
    EntireHierarchy,
    Custom
}
[Flags]
public enum IpVersion
{
    /// <summary>
    /// ANY is 3, which is IPv4 | IPv6. So ANY.HasFlag(IPv4) and ANY.HasFlag(IPv6) are both true.
    /// </summary>
    IPv4 = 1,
    IPv6 = 2,
    ANY = 3
}
public interface IProgressReporter
{
    /// <summary>
    /// Both counts are long, so progress on byte totals above int.MaxValue does not overflow.
    /// </summary>
    void ReportProgress(string status, long processed, long total);
}
public enum ProjectionPlane
{
    XY,
    XZ,
    YZ,
    None
}
public enum ShaderTextureProperty
{
    _MainTex,
    _DistortTex,
    _Mask,
    _Cutout,
    _CutoutTex,
    _Bump,
    _BumpTex,
    _EmissionTex
}
public enum TrailLength
{
    Normal,
    Long,
    VeryLong
}
internal struct VertexSample
{
    public UnityEngine.Vector3 Position;
    public UnityEngine.Vector3 Normal;
    public float Weight;
}
public enum ClipPlane
{
    XY,
    XZ,
    YZ,
    None
}
public enum OffsetEndType
{
    etClosedPolygon,
    etClosedLine,
    etOpenButt,
    etOpenSquare,
    etOpenRound
}
public enum ItemType
{
    Clip,
    Item
}
public enum TextureResolution
{
    /// <summary>
    /// These members are ordinals 0 to 3, not pixel sizes. Casting Normal2048 to int gives 1, not
    /// 2048.
    /// </summary>
    Low1024,
    Normal2048,
    High4096,
    Ultra8192
}
public enum VegetationRuleMode
{
    /// <summary>
    /// Numbering starts at 1, and the later members follow as 2, 3 and 4. A zero-initialised value
    /// matches no member.
    /// </summary>
    Include = 1,
    Exclude,
    Density,
    Scale
}
public enum InterpolationMode
{
    ConstantSpeed,
    Smooth,
    Instant
}
public enum VegetationMaskLayer
{
    /// <summary>
    /// Masks run 1 to 8, so the member value equals the mask number and 0 is unnamed.
    /// </summary>
    VegetationMask1 = 1,
    VegetationMask2,
    VegetationMask3,
    VegetationMask4,
    VegetationMask5,
    VegetationMask6,
    VegetationMask7,
    VegetationMask8
}
internal enum ReadingDirection
{
    dRightToLeft,
    dLeftToRight
}
public enum PositionMode
{
    Manual,
    FollowTransform,
    VegetationSystem
}
public struct IntBounds
{
    /// <summary>
    /// A default IntBounds has all four fields at zero.
    /// </summary>
    public int MinX;
    public int MinY;
    public int MaxX;
    public int MaxY;
}
public enum JoinShape
{
    jtSquare,
    jtRound,
    jtMiter
}
public enum RenderMode
{
    Normal,
    Billboard
}
public enum TextureSize
{
    /// <summary>
    /// Each value equals its edge length, so (int)TextureSize._2048 yields 2048 directly, unlike
    /// the ordinal-based resolution enums.
    /// </summary>
    _512 = 512,
    _1024 = 1024,
    _2048 = 2048,
    _4096 = 4096,
    _8192 = 8192
}
public enum CollisionMode
{
    In,
    Out,
    InOut,
    In_OutAfterCollision,
    InAfterCollision,
    OutAfterCollision,
    InOutAfterCollision
}
public enum UiEventType
{
    OnClick,
    OnHover,
    OnPress,
    OnHoverTrue,
    OnHoverFalse,
    OnPressTrue,
    OnPressFalse,
    OnActivate,
    OnActivateTrue,
    OnActivateFalse,
    OnDoubleClick,
    OnSelect,
    OnSelectTrue,
    OnSelectFalse
}
public delegate void CompletionCallback();
public interface IPackageInfo
{
    ReplyCategory Status { get; }
    string Title { get; set; }
    string Location { get; set; }
    string Author { get; set; }
    bool IsEnabled { get; }
    string Version { get; }
}
public enum TransferProtocol
{
    FTP,
    SFTP
}
[Flags]
public enum ExtractFlags
{
    /// <summary>
    /// Composite members are unions of single bits. SizeModify 3 is Modify 1 | Size 2, and
    /// ForceNameList 0x18 is ForceList 0x08 | NameList 0x10.
    /// </summary>
    Modify = 1,
    Size = 2,
    SizeModify = 3,
    AllFiles = 4,
    ForceList = 8,
    NameList = 0x10,
    ForceNameList = 0x18,
    DerefLinks = 0x20,
    /// <summary>
    /// 0x48 sets the ForceList bit 0x08 plus bit 0x40, and no member here names 0x40 alone.
    /// </summary>
    UseLS = 0x48,
    Recursive = 0x80,
    NoPath = 0x100
}
public interface ITerrainTextureListener
{
    void onTerrainTextureChange(AwesomeTechnologies.Common.Interfaces.TerrainTextureInfo[] textureInfos);
}
public interface IBoundsProvider
{
    UnityEngine.Rect Bounds { get; }
}
public interface IRedoable
{
    void Redo();
}
public interface IFadeListener
{
    void OnFadeComplete(UnityEngine.Transform target);
}
public interface IObjectRegistry
{
    void RegisterObject(UnityEngine.GameObject obj);
    void UnregisterObject(UnityEngine.GameObject obj);
}
public enum ResolutionPreset
{
    Low1024,
    Normal2048,
    High4096,
    Ultra8192
}
internal enum EdgeSide
{
    esLeft,
    esRight
}
public enum FrustumCorner
{
    /// <summary>
    /// The four near-plane corners come first as 0 to 3 and the far-plane corners follow in the
    /// same order as 4 to 7. Adding 4 maps a near corner to the matching far corner, for example
    /// TopLeftOnNearPlane 0 to TopLeftOnFarPlane 4.
    /// </summary>
    TopLeftOnNearPlane,
    TopRightOnNearPlane,
    BottomRightOnNearPlane,
    BottomLeftOnNearPlane,
    TopLeftOnFarPlane,
    TopRightOnFarPlane,
    BottomRightOnFarPlane,
    BottomLeftOnFarPlane
}
[Flags]
public enum HashAlgorithms
{
    /// <summary>
    /// NONE is 0, and Enum.HasFlag(0) returns true for every value, so test for no algorithm with
    /// equality rather than HasFlag.
    /// </summary>
    NONE = 0,
    SHA1 = 1,
    SHA256 = 2,
    SHA512 = 4,
    MD5 = 8,
    CRC = 0x10
}
public enum LightmapMode
{
    Realtime,
    Baked
}
public interface ISignatureReader
{
    ChunkContainer ReadSignature();
}
public enum CollisionDetection
{
    None,
    CharacterController,
    RayCast
}
public enum FadeState
{
    FadingIn,
    FadingOut,
    Sustained,
    Inactive
}
public enum MaterialSection
{
    MainSettings,
    UVblend,
    GlobalColor,
    GlobalNormal,
    Superdetail,
    POMSettings,
    VerticalTex,
    Snow,
    Water,
    Glitter
}
public enum TransformChannel
{
    Translation,
    Rotation,
    Scale
}
public interface IUndoable
{
    void Undo();
}
public delegate void ResultCallback(FtpClient client, CertificateValidationEventArgs e);
public enum PointType
{
    ptSubject,
    ptClip
}
public enum Axis
{
    X,
    Y,
    Z,
    None
}
public enum ReorderPolicy
{
    NeverReorder,
    ReorderWhenAdded,
    ReorderWhenExecuted
}
public enum NormalStyle
{
    Standard,
    Smooth
}
public enum ArchiveFormat
{
    ZIP,
    TAR,
    TARGZ
}
public interface IComponentRegistrar
{
    Type GetRegisteredComponentBaseClassType();
}
public interface IMaskTypeProvider
{
    Type GetMaskType();
    string GetMaskTypeName();
    string GetTextureMaskTypeID();
}
public enum UpdateMode
{
    EveryFrame,
    Discrete,
    Manual,
    Disabled
}
public delegate void MessageCallback(object sender, ChangeEventArgs e);
public interface IStreamApplier
{
    byte[] Bytes { get; }
    IHashAlgorithm Hasher { get; }
    /// <summary>
    /// The two callbacks are separate channels: one receives byte arrays and the other receives a
    /// pair of long values.
    /// </summary>
    void Apply(Action<byte[]> onData, Action<long, long> onProgress);
}
public enum FrustumPlane
{
    Left,
    Right,
    Bottom,
    Top,
    Near,
    Far
}
internal interface IReadinessState
{
    bool IsReady { get; }
}
public enum CommandLineStatus
{
    NONE,
    COMMAND_LINE_CHECKING_FAILED
}
[Flags]
public enum FilePermissions : uint
{
    /// <summary>
    /// The three bits add like one octal permission digit: Read | Write | Execute is 7 and Read |
    /// Execute is 5.
    /// </summary>
    None = 0u,
    Execute = 1u,
    Write = 2u,
    Read = 4u
}
public enum QualityLevel
{
    Low1024,
    Normal2048,
    High4096
}
public enum LayoutDirection
{
    Normal,
    Horizontal,
    Vertical
}
public enum ProjectionAxis
{
    None,
    XY,
    XZ,
    YZ,
    XYZ
}
public interface ICommand
{
    void Execute();
}
public enum StepDirection
{
    /// <summary>
    /// Reverse is -1, Toggle is 0 and Forward is 1, so the sign of the underlying value gives the
    /// direction.
    /// </summary>
    Reverse = -1,
    Toggle,
    Forward
}
public enum ClipType
{
    ctIntersection,
    ctUnion,
    ctDifference,
    ctXor
}
public enum FileEncoding
{
    ASCII,
    Binary
}
public interface IPackageStorage
{
    string Name { get; }
    AwesomeTechnologies.Vegetation.PersistentStorage.PersistentVegetationStoragePackage PersistentPackage { get; set; }
    AwesomeTechnologies.VegetationPackage VegetationPackageRef { get; set; }
    AwesomeTechnologies.Vegetation.PersistentStorage.PersistentVegetationStorage Storage { get; set; }
    void OnGUI();
}
public enum PivotMode
{
    MeshPivot,
    Center
}
public enum ShadingModel
{
    POM,
    PM,
    SIMPLE
}
public enum QualityPreset
{
    Low,
    Normal,
    High
}
public enum PlaybackPolicy
{
    DoNothing,
    EnableThenPlay,
    IgnoreDisabledState
}
public enum BakeScope
{
    InThisObject,
    InThisObjectAndChildren,
    NoneOrManual
}
public enum CoordinateSpace
{
    Local,
    Global
}
public enum ShadingVariant
{
    POM_SoftShadows,
    POM_HardShadows,
    POM_NoShadows,
    PM,
    SIMPLE
}
public delegate void StateCallback(ProgressState state, CertificateValidationEventArgs e);
public enum CameraControlMode
{
    LookAround,
    Orbit
}
public enum StoreCommand
{
    GET_SECTIONS,
    GET_ITEMS_FOR_SECTION,
    GET_USER_DATA,
    GET_GEM_COSTS,
    PURCHASE_ITEM,
    PURCHASE_GEMS,
    FINALIZE_GEM_PURCHASE,
    GET_SUBSCRIPTION_COSTS,
    PURCHASE_SUBSCRIPTION,
    FINALIZE_SUBSCRIPTION_PURCHASE,
    REDEEM_PROMO_KEY
}
public enum MaterialProperty
{
    _TintColor,
    _Cutoff,
    _Color,
    _EmissionColor,
    _MaskPow,
    _Cutout,
    _Speed,
    _BumpAmt
}
public enum FtpDataMode
{
    /// <summary>
    /// The first four members, 0 to 3, are passive-mode choices and the last three, 4 to 6, are
    /// active-mode choices, each group led by its Auto member.
    /// </summary>
    AutoPassive,
    PASV,
    PASVEX,
    EPSV,
    AutoActive,
    PORT,
    EPRT
}
public delegate void BufferCallback(BatchItem sender);
public interface IVisualStateTarget
{
    void UpdateVisualState(int state);
}
public enum BrushLength
{
    Normal,
    Long,
    VeryLong
}
public enum InspectorTab
{
    Details,
    Control,
    CombinedTextures,
    GeneralSettings
}
public enum MouseButton
{
    Left,
    Right,
    Middle
}
public interface ITerrainData
{
    int ResolutionX { get; }
    int ResolutionY { get; }
    UnityEngine.Vector3 MinBounds { get; }
    UnityEngine.Vector3 MaxBounds { get; }
    int Lod { get; }
    int Layer { get; }
    int Index { get; }
    float MinHeight { get; }
    float MaxHeight { get; }
    /// <summary>
    /// All three terrain queries take an x and z pair, giving a position on the horizontal plane
    /// with height as the result or input.
    /// </summary>
    float GetInterpolatedHeight(float x, float z);
    UnityEngine.Vector3 GetInterpolatedNormal(float x, float z);
    float GetSteepness(float x, float z);
}
public interface IMetadataWriter
{
    void WriteMetadata(IHashAlgorithm hashAlgorithm, IChecksumAlgorithm checksumAlgorithm, byte[] hash);
    void WriteChunk(ChunkEntry chunk);
}
public enum ReplyCategory
{
    /// <summary>
    /// The underlying values 1 to 5 line up with the leading digit of FTP reply codes, and None is
    /// 0 for no reply category.
    /// </summary>
    None,
    PositivePreliminary,
    PositiveCompletion,
    PositiveIntermediate,
    TransientNegativeCompletion,
    PermanentNegativeCompletion
}
public enum TlsMode
{
    None,
    Implicit,
    Explicit
}
public enum DisableTiming
{
    /// <summary>
    /// The values follow the same -1, 0 and 1 pattern as StepDirection.
    /// </summary>
    DisableAfterReverse = -1,
    DoNotDisable,
    DisableAfterForward
}
public enum HairLength
{
    None,
    Normal,
    Long,
    VeryLong,
    Max
}
public enum LodLevel
{
    Lod0,
    Lod1,
    Lod2
}
[Flags]
public enum FtpFeatures
{
    /// <summary>
    /// Each feature occupies its own bit, from 0x1 up to 0x10000 (bit 16), so any combination fits
    /// in an int and is tested with bitwise AND.
    /// </summary>
    NONE = 0,
    MLSD = 1,
    SIZE = 2,
    MDTM = 4,
    REST = 8,
    UTF8 = 0x10,
    PRET = 0x20,
    MFMT = 0x40,
    MFCT = 0x80,
    MFF = 0x100,
    STAT = 0x200,
    HASH = 0x400,
    MD5 = 0x800,
    XMD5 = 0x1000,
    XCRC = 0x2000,
    XSHA1 = 0x4000,
    XSHA256 = 0x8000,
    XSHA512 = 0x10000
}
public struct CameraState
{
    public UnityEngine.Matrix4x4 ViewMatrix;
    public UnityEngine.Matrix4x4 ProjectionMatrix;
    public UnityEngine.Vector4 ClipParameters;
}
public enum SurfaceStyle
{
    Standard,
    Smooth
}
public enum ReflectionOrder
{
    BeforeReflections,
    BeforeLighting
}
public enum BoundsDisplay
{
    CornerLines,
    WireBox
}
public enum SelectionDisplay
{
    SelectionBoxes
}
public enum MaskResolution
{
    Low1024,
    Normal2048,
    High4096,
    Ultra8192
}
public interface IRemoteEntry
{
    EntryKind Kind { get; set; }
    string Owner { get; set; }
    string Group { get; set; }
    string Target { get; set; }
    EntryAttributes EntryFlags { get; set; }
    DateTime ModifiedTime { get; set; }
    DateTime CreatedTime { get; set; }
    long Size { get; set; }
    CompressionMethod Compression { get; set; }
    FilePermissions OwnerPermissions { get; set; }
    FilePermissions GroupPermissions { get; set; }
    FilePermissions OtherPermissions { get; set; }
    string DisplayName { get; }
    string ToString();
}
public interface IChecksumAlgorithm
{
    string Label { get; }
    /// <summary>
    /// Calculate computes a checksum over count bytes of data starting at offset.
    /// </summary>
    uint Calculate(byte[] data, int offset, int count);
    /// <summary>
    /// Rotate takes an existing checksum, one removed byte, one added byte and a window size and
    /// returns a new checksum, so a window can be updated without calling Calculate on it again.
    /// </summary>
    uint Rotate(uint checksum, byte removedByte, byte addedByte, int windowSize);
}
public interface IPatchWriter
{
    void WriteMetadata(IHashAlgorithm hashAlgorithm, byte[] hash);
    /// <summary>
    /// A copy command carries only a LongPair range.
    /// </summary>
    void WriteCopyCommand(LongPair range);
    /// <summary>
    /// A data command carries a source stream with an offset and a length.
    /// </summary>
    void WriteDataCommand(System.IO.Stream source, long offset, long length);
    void Finish();
}
public interface IHashAlgorithm
{
    string AlgorithmName { get; }
    int HashSize { get; }
    byte[] ComputeHash(System.IO.Stream stream);
    /// <summary>
    /// The buffer overload hashes length bytes of buffer starting at offset, and the stream
    /// overload hashes a stream.
    /// </summary>
    byte[] ComputeHash(byte[] buffer, int offset, int length);
}
public enum PlaybackOrder
{
    Disabled,
    Random,
    RandomNotSameTwice,
    Sequence,
    SequenceWithRandomStart,
    AllSimultaneously,
    TwoSimultaneously,
    StartLoopSequenceWithFirst,
    RandomNotSameTwiceOddsEvens
}
public enum OperationResult
{
    FAILED,
    NOT_NEEDED,
    SUCCESS
}
public enum SnowAction
{
    AddSnow,
    RemoveSnow
}
